/*
 * Compresses and decompresses .lzma data by calling liblzma.so.5 through P/Invoke. Compress and
 * Decompress only set up an encoder or a decoder on a zeroed lzma_stream, then pass it to Run. Run
 * pins the input and output arrays, calls lzma_code with LZMA_FINISH and collects the output in 64
 * KB chunks until the stream ends, then frees the native state. After that it writes the result to
 * a file when one is named, and reports the input and output sizes once.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// LZMA 压缩 (.lzma 格式: 5 字节属性 + 8 字节原长 + 数据), 用系统的 liblzma
/// </summary>
public class CLZMA
{
	public delegate void DelegateProgress(long lIn, long lOut);

	/// <summary>
	/// Field order and types follow liblzma's C lzma_stream layout; any change shifts the offsets
	/// that native code reads. new lzma_stream() zero-fills the struct, which liblzma requires
	/// before a coder is initialised.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	private struct lzma_stream
	{
		public IntPtr next_in;
		public UIntPtr avail_in;
		public ulong total_in;
		public IntPtr next_out;
		public UIntPtr avail_out;
		public ulong total_out;
		public IntPtr allocator;
		public IntPtr internal_;
		public IntPtr reserved_ptr1, reserved_ptr2, reserved_ptr3, reserved_ptr4;
		public ulong reserved_int1, reserved_int2;
		public UIntPtr reserved_int3, reserved_int4;
		public int reserved_enum1, reserved_enum2;
	}

	private const string LIB = "liblzma.so.5";
	private const int LZMA_OK = 0;
	private const int LZMA_STREAM_END = 1;
	private const int LZMA_FINISH = 3;
	private const uint LZMA_PRESET = 6;
	/// <summary>
	/// A buffer of unmanaged memory that lzma_lzma_preset fills with the encoder options.
	/// </summary>
	private const int OPTIONS_SIZE = 256;		//lzma_options_lzma 不到 256 字节
	private const int BUFFER_SIZE = 64 * 1024;

	[DllImport(LIB)] private static extern byte lzma_lzma_preset(IntPtr options, uint preset);
	[DllImport(LIB)] private static extern int lzma_alone_encoder(ref lzma_stream strm, IntPtr options);
	[DllImport(LIB)] private static extern int lzma_alone_decoder(ref lzma_stream strm, ulong memlimit);
	[DllImport(LIB)] private static extern int lzma_code(ref lzma_stream strm, int action);
	[DllImport(LIB)] private static extern void lzma_end(ref lzma_stream strm);

	//压缩; szFile 不为空时结果同时写入该文件
	public static byte[] Compress(byte[] cSrc, string szFile, DelegateProgress progress)
	{
		lzma_stream strm = new lzma_stream();
		IntPtr options = Marshal.AllocHGlobal(OPTIONS_SIZE);
		try
		{
			// lzma_lzma_preset returns nonzero on failure; the encoder init must return LZMA_OK.
			if (lzma_lzma_preset(options, LZMA_PRESET) != 0 || lzma_alone_encoder(ref strm, options) != LZMA_OK)
				throw new InvalidOperationException("LZMA encoder init failed");
			return Run(ref strm, cSrc, szFile, progress);
		}
		finally
		{
			Marshal.FreeHGlobal(options);
		}
	}

	//解压; szFile 不为空时结果同时写入该文件
	public static byte[] Decompress(byte[] cSrc, string szFile, DelegateProgress progress)
	{
		lzma_stream strm = new lzma_stream();
		// A memlimit of ulong.MaxValue puts no memory limit on the decoder.
		if (lzma_alone_decoder(ref strm, ulong.MaxValue) != LZMA_OK)
			throw new InvalidOperationException("LZMA decoder init failed");
		return Run(ref strm, cSrc, szFile, progress);
	}

	private static byte[] Run(ref lzma_stream strm, byte[] cSrc, string szFile, DelegateProgress progress)
	{
		byte[] cOut = new byte[BUFFER_SIZE];
		// The arrays are pinned so the GC cannot move them while native code holds their
		// addresses; the finally block unpins them.
		GCHandle hIn = GCHandle.Alloc(cSrc, GCHandleType.Pinned);
		GCHandle hOut = GCHandle.Alloc(cOut, GCHandleType.Pinned);
		MemoryStream ms = new MemoryStream();
		try
		{
			strm.next_in = hIn.AddrOfPinnedObject();
			strm.avail_in = (UIntPtr)cSrc.Length;
			int ret;
			do
			{
				strm.next_out = hOut.AddrOfPinnedObject();
				strm.avail_out = (UIntPtr)cOut.Length;
				// Each call fills at most one buffer. The bytes produced are the capacity minus
				// the remaining avail_out, so 65536 - 1000 = 64536. The loop goes on while the
				// result is LZMA_OK and stops on LZMA_STREAM_END or on any error code.
				ret = lzma_code(ref strm, LZMA_FINISH);
				ms.Write(cOut, 0, cOut.Length - (int)strm.avail_out);
			}
			while (ret == LZMA_OK);
			if (ret != LZMA_STREAM_END)
				throw new InvalidDataException("LZMA error " + ret);
		}
		finally
		{
			// lzma_end runs even when an error is thrown, so the native coder memory is always
			// released.
			lzma_end(ref strm);
			hIn.Free();
			hOut.Free();
		}

		byte[] result = ms.ToArray();
		if (!string.IsNullOrEmpty(szFile))
			File.WriteAllBytes(szFile, result);
		if (progress != null)
			progress(cSrc.Length, result.Length);
		return result;
	}
}

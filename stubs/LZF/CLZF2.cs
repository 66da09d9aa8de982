// Stand-in for CLZF2, the LZF compression code the game calls (GuideStory reads LZF-compressed story scripts).
// Decompression only, written from the LZF stream format: a control byte below 32 starts a run of that many
// plus one literal bytes; any other control byte is a back reference, length (ctrl >> 5) + 2 (the 3-bit field 7
// means "add the next byte"), distance ((ctrl & 0x1f) << 8) + next byte + 1 back into the output.
using System;
using System.Collections.Generic;

public static class CLZF2
{
	/// <summary>Decompresses a raw LZF stream (no header) and returns the original bytes.</summary>
	public static byte[] DllDecompress(byte[] input)
	{
		List<byte> output = new List<byte>(input.Length * 2);
		int ip = 0;

		while (ip < input.Length)
		{
			int ctrl = input[ip++];
			if (ctrl < 32)
			{
				int len = ctrl + 1;
				if (ip + len > input.Length)
					throw new FormatException("LZF: literal run past the end of the input");
				for (int i = 0; i < len; i++)
					output.Add(input[ip++]);
			}
			else
			{
				int len = ctrl >> 5;
				if (len == 7)
					len += Next(input, ref ip);
				int from = output.Count - (((ctrl & 0x1f) << 8) + Next(input, ref ip) + 1);
				if (from < 0)
					throw new FormatException("LZF: back reference before the start of the output");
				for (int i = 0; i < len + 2; i++)
					output.Add(output[from + i]);
			}
		}
		return output.ToArray();
	}

	static int Next(byte[] input, ref int ip)
	{
		if (ip >= input.Length)
			throw new FormatException("LZF: back reference cut off at the end of the input");
		return input[ip++];
	}
}

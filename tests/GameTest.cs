using System;
using System.IO;
using UnityEngine;

// Each test starts from an empty engine with a data folder of its own.
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Engine.Reset();
		Phone.Reset();
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "castle-test-" + Guid.NewGuid().ToString("N"));
	}

	public virtual void Dispose()
	{
		Engine.Reset();
	}
}

// Stand-in for the LeanTween library (third-party tweening for Unity): not LeanTween; only delayedCall, on scaled
// time or, with setIgnoreTimeScale(true), on real time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
	internal float delay;
	internal Action action;
	internal bool unscaled, done;
	internal double startScaled, startReal;

	public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { unscaled = useUnScaledTime; return this; }
}

public class LeanTween
{
	internal static readonly List<LTDescr> calls = new List<LTDescr>();

	/// <summary>Runs callback once, in the first frame by which delayTime has passed.</summary>
	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		var d = new LTDescr { delay = delayTime, action = callback, startScaled = Host.time, startReal = Host.realClock };
		calls.Add(d);
		return d;
	}

	internal static void Tick()
	{
		foreach (LTDescr d in calls.ToArray())
		{
			double passed = d.unscaled ? Host.realClock - d.startReal : Host.time - d.startScaled;
			if (d.done || passed < d.delay - 1e-6) continue;
			d.done = true;
			try { d.action?.Invoke(); }
			catch (Exception e) { Host.LogException(e); }
		}
		calls.RemoveAll(d => d.done);
	}
}

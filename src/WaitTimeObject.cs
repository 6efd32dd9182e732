/*
 * Measures a wait against Time.time: startTime records the end time, and checkWaitTime reports
 * true from that moment onward, so scaled time speeds it up or slows it down.
 */
using UnityEngine;

/// <summary>
/// 時間待ち
/// </summary>
public class WaitTimeObject {
	private float endTime;

	public static WaitTimeObject startTime( float _time ) {
		WaitTimeObject waitTimeObject = new WaitTimeObject();
		waitTimeObject.endTime = Time.time + _time;
		return waitTimeObject;
	}

	public bool checkWaitTime() {
		return this.endTime <= Time.time;
	}
}

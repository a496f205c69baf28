/*
 * Uses the "DancePusher" animation as a timer for periodic housekeeping. Each loop of the clip
 * fires once between 2.0 and 3.8 seconds: it saves HungryState, and every 30 seconds of wall-clock
 * time it alternates between a garbage collection, skipped during fever, and a PlayerPrefs.Save.
 */
using System;
using UnityEngine;

public class Pusher : MonoBehaviour
{
	private bool m_ReleaseFlag;
	private bool m_Switch;
	private System.DateTime m_DateTime;

	void Start () {
		m_ReleaseFlag = false;
		m_Switch = false;
		m_DateTime = System.DateTime.Now;
	}

	void Update () {
		float nowTime = 0.0f;
		AnimationState anim = animation ["DancePusher"];
		if (anim == null)
		{
			return;
		}
		if (anim.time != 0.0f)
		{
			// Wraps the animation time into the current loop.
			nowTime = anim.time % anim.clip.length;
		}
		if (m_ReleaseFlag == false)
		{
			if (nowTime >= 2.0f && nowTime <= 3.8f)
			{
				// HungryState is saved on every trigger, whatever the 30 second timer says.
				HungryState.save();
				if (m_Switch == true)
				{
					TimeSpan resTime = System.DateTime.Now - m_DateTime;
					// Restarts the timer if the clock went backwards.
					if (resTime.TotalSeconds < 0){
						m_DateTime = System.DateTime.Now;
					}
					if (resTime.TotalSeconds >= 30.0f)
					{
						m_Switch = false;
						PlayerPrefs.Save();
						m_DateTime = System.DateTime.Now;
					}
				}
				else
				{
					TimeSpan resTime = System.DateTime.Now - m_DateTime;
					if (resTime.TotalSeconds < 0){
						
						m_DateTime = System.DateTime.Now;
					}
					if (resTime.TotalSeconds >= 30.0f)
					{
						m_Switch = true;
						// Garbage collection is skipped while a fever is running.
						if (GameStateManager.getInstance().m_MainGameState.IsFever(false) == false)
						{
							GC.Collect();
						}
						m_DateTime = System.DateTime.Now;
					}
				}
				// Latches so the window fires only once per loop.
				m_ReleaseFlag = true;
			}
		}
		else
		{
			// Re-arms only outside a slightly wider window, 1.99 to 3.81, so time near the edges
			// cannot retrigger in the same loop.
			if (nowTime < 1.99f || nowTime > 3.81f)
			{
				m_ReleaseFlag = false;
			}
		}
	}
}

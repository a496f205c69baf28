// Stand-in for the EZ GUI library: panels and the panel manager (a transition ends at the panel's next Update).
using UnityEngine;

public class EZTransition
{
}

public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

public class UIPanelBase : MonoBehaviour
{
	private EZTransition transition;
	private bool dismissing;
	private TransitionCompleteDelegate tempDelegates;

	public void BringIn()
	{
		gameObject.SetActiveRecursively(true);
		transition = new EZTransition();
		dismissing = false;
	}

	public void Dismiss()
	{
		transition = new EZTransition();
		dismissing = true;
	}

	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		tempDelegates += del;
	}

	private void Update()
	{
		if (transition == null)
		{
			return;
		}

		EZTransition ended = transition;
		transition = null;
		if (dismissing)
		{
			gameObject.SetActiveRecursively(false);
		}

		TransitionCompleteDelegate del = tempDelegates;
		tempDelegates = null;
		if (del != null)
		{
			del(this, ended);
		}
	}
}

public class UIPanel : UIPanelBase
{
}

public class UIPanelManager : MonoBehaviour
{
	private UIPanelBase current;

	private void Start()
	{
		for (int i = 0; i < transform.GetChildCount(); i++)
		{
			if (transform.GetChild(i).GetComponent<UIPanelBase>() != null)
			{
				transform.GetChild(i).gameObject.SetActiveRecursively(false);
			}
		}
	}

	public void BringIn(string panelName)
	{
		UIPanelBase panel = transform.Find(panelName).GetComponent<UIPanelBase>();
		if (current != null && current != panel)
		{
			current.Dismiss();
		}
		current = panel;
		panel.BringIn();
	}

	public void Dismiss()
	{
		if (current != null)
		{
			current.Dismiss();
			current = null;
		}
	}
}

/*
 * Drives the first MAX_SPEAKER children in order as speakers. It shows them, plays or stops their
 * beat, and puffs smoke at each one. ShowSpeaker activates a child only if its purchase state is
 * 1.
 */
using UnityEngine;

//　スピーカー(子がFR,FL,BR,BLの順)
public class SpeakerCtrl : MonoBehaviour
{
	public GameObject	p_Smoke;		//　煙のパーティクル

	public void ShowSpeaker()
	{
		for( int i = 0; i < PurchasedItemState.MAX_SPEAKER; i++ )
		{
			transform.GetChild( i ).gameObject.SetActiveRecursively( IsBought( i ) );
		}
	}

	public void HideSpeaker()
	{
		for( int i = 0; i < PurchasedItemState.MAX_SPEAKER; i++ )
		{
			transform.GetChild( i ).gameObject.SetActiveRecursively( false );
		}
	}

	//　スピーカーの位置から煙
	public void SetSmoke()
	{
		for( int i = 0; i < PurchasedItemState.MAX_SPEAKER; i++ )
		{
			// One emitter is moved to each speaker in turn and emits there, so smoke appears at
			// every child in the same call.
			p_Smoke.transform.position = transform.GetChild( i ).position;
			p_Smoke.particleEmitter.Emit();
		}
	}

	public void AnimateSpeaker( bool on )
	{
		for( int i = 0; i < PurchasedItemState.MAX_SPEAKER; i++ )
		{
			if( on )
			{
				transform.GetChild( i ).animation.Play( "SpeakerBeat" );
			}
			else
			{
				transform.GetChild( i ).animation.Stop();
			}
		}
	}

	bool IsBought( int i )
	{
		// The child index is cast to the Speaker enum, so child order must follow that enum.
		return PurchasedItemState.getSpeakerState( (PurchasedItemState.Speaker)i ) == 1;
	}
}

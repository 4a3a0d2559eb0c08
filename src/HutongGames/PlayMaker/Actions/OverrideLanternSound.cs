/*
 * A one-shot action that copies three FsmString override values onto an assigned LanternSFXPlayer
 * and then finishes. A null FsmString field leaves the player's existing value alone. After Reset,
 * all three hold empty strings, which are copied as they are.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
    public class OverrideLanternSound : FsmStateAction
    {
		[RequiredField]
		public LanternSFXPlayer lanternSFXPlayer;
		public FsmString lanternLitOverride;
		public FsmString lanternLostLightOverride;
		public FsmString lanternGotLightOverride;

		public override void Reset ()
		{
			lanternSFXPlayer = null;
			lanternLitOverride = new FsmString(string.Empty);
			lanternLostLightOverride = new FsmString(string.Empty);
			lanternGotLightOverride = new FsmString(string.Empty);
		}
		public override void OnEnter ()
		{
			base.OnEnter();

			// With no player assigned nothing changes, but the action still finishes.
			if ( lanternSFXPlayer != null )
			{
				if ( lanternLitOverride != null )
				{
					lanternSFXPlayer.lanternLitOverride = lanternLitOverride.Value;
				}

				if ( lanternLostLightOverride != null )
				{
					lanternSFXPlayer.lanternLostLightOverride = lanternLostLightOverride.Value;
				}

				if ( lanternGotLightOverride != null )
				{
					lanternSFXPlayer.lanternGotLightOverride = lanternGotLightOverride.Value;
				}
			}

			Finish();
		}
		
    }
}

/*
 * Registers as a Master Audio custom event receiver while its state is active and turns one named
 * custom event into onSoundGroupLoadedEvent. OnEnter builds a one-entry AudioEventGroup list for
 * that name and then registers with the owner's transform. OnExit removes the registration and
 * then drops the list, so GetAllEvents only has groups between the two.
 */
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory(ActionCategory.Audio)]

	public class OnSoundGroupLoaded : FsmStateAction , ICustomEventReceiver
	{
		public string soundGroupLoadedEventName;
		public FsmEvent onSoundGroupLoadedEvent;

		private AudioEventGroup[] audioEventGroups;

		public override void OnEnter ()
		{
			RegisterReceiver();
			base.OnEnter();
		}
		
		public override void OnExit ()
		{
			base.OnExit ();
			UnregisterReceiver();
		}

		public void CheckForIllegalCustomEvents() {
			// Only warns. The action still registers and simply never sees the event if the name
			// is undefined.
			if (!MasterAudio.CustomEventExists(soundGroupLoadedEventName)) {
				MasterAudio.LogWarning("GardenMusicPlayer is waiting for the soundGroupLoaded event '" + soundGroupLoadedEventName + "', which does not exist in Master Audio.");
			}
		}
		
		public IList<AudioEventGroup> GetAllEvents()
		{
			// Returns null outside the active state, because the groups exist only between
			// register and unregister.
			return audioEventGroups;
		}
		
		public void ReceiveEvent(string customEventName, Vector3 originPoint)
		{
			// Events with any other name are ignored, matching what SubscribesToEvent reports.
			if (customEventName == soundGroupLoadedEventName) 
			{
				Fsm.Event(onSoundGroupLoadedEvent);
			}
		}

		public void RegisterReceiver() {
			CreateAudioEventGroups();
			MasterAudio.AddCustomEventReceiver(this, Owner.transform);
		}

		public bool SubscribesToEvent(string customEventName) {
			return soundGroupLoadedEventName == customEventName;
		}

		public void UnregisterReceiver() {
			MasterAudio.RemoveCustomEventReceiver(this);
			DestroyAudioEventGroups();
		}

		private void CreateAudioEventGroups() {
			// A single group, because the receiver watches exactly one custom event name.
			audioEventGroups = new AudioEventGroup[1];
			AudioEventGroup soundGroupLoaded = new AudioEventGroup();
			soundGroupLoaded.isCustomEvent = true;
			soundGroupLoaded.customEventName = soundGroupLoadedEventName;
			audioEventGroups[0] = soundGroupLoaded;
		}

		private void DestroyAudioEventGroups() {
			audioEventGroups = null;
		}
	}
}

/*
 * PlayMaker action that finds the ObjectOutliner on the owner-default object and has the
 * InteractiveOutlineManager instance flash it, passed as a one-element array, using the given
 * OutlineSettings; it finishes on entry.
 */
using HutongGames.PlayMaker;
using UnityEngine.Audio;

// this makes it appear in that category's folder in the actions menu
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class FlashOutlines : FsmStateAction
	{
		[CheckForComponent(typeof(ObjectOutliner))]
		[RequiredField]
		public FsmOwnerDefault outliner;

        public OutlineSettings settings;

		ObjectOutliner _outliner;

        public FlashOutlines()
		{
		}

		public override void Reset()
		{
            outliner = null;
            _outliner = null;

            base.Reset();
		}

		public override void OnEnter()
		{
			_outliner = outliner.GetOwnerComponent<ObjectOutliner>(this);
			// If no outliner is found, nothing flashes.
			if (_outliner != null)
			{
				InteractiveOutlineManager.instance.FlashObjects(settings, new ObjectOutliner[] { _outliner });
			}

			Finish();
		}
	}
}

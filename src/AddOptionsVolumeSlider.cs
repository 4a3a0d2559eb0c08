/*
 * Creates a MenuSlider for one volume channel and ties it to the AudioManager singleton. Moving
 * the slider writes the normalized value as that channel's volume, mutes at zero, and plays an up
 * or down sound and rumble by direction. When the parent panel is about to show, the slider is
 * reset from the stored volume with sounds suppressed.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AddOptionsVolumeSlider : AddOptionsComponent 
{
	[DefaultSelfAttribute]
	public CanvasGroupShowHideAnimator parentPanel;

	public LocalisedString titleString;
	public MenuSlider sliderPrefab;
	[ConstInEditor]
	public MenuSlider slider;
	public VolumeType volType;
	
	[SoundGroup]
	public string sfx_increaseVolume;
	[SoundGroup]
	public string sfx_decreaseVolume;	
	[Header("Sounds")]
	public bool soundsEnabled = true;
	
	public float Volume
	{
		get
		{
			// Returns 0 when no AudioManager instance exists.
			return SingletonMonoBehaviour<AudioManager>.instance == null 
				? 0f 
				: SingletonMonoBehaviour<AudioManager>.instance.GetVolume(volType);
		}
		
		set
		{
			SingletonMonoBehaviour<AudioManager>.instance.SetVolume(volType, value);
		}
	}

	public bool Muted
	{
		get
		{
			return SingletonMonoBehaviour<AudioManager>.instance.IsMute(volType);
		}
		
		set
		{
			SingletonMonoBehaviour<AudioManager>.instance.SetMuted(volType, value);
		}
	}
	
	public override UnityEngine.UI.Selectable GetSelectable()
	{
		return slider.slider;
	}
	
	public override UnityEngine.UI.Selectable AddToMenu(Transform parentContainer)
	{
		if(slider != null)
		{
			GameObjectUtils.SafeDestroy(slider.gameObject);
		}
		
		slider = GameObjectUtils.CreateFromPrefab<MenuSlider>(sliderPrefab, parentContainer);
		
		slider.label.localisedString = titleString;

		return slider.slider;
	}
	
    public void OnEnable()
    {
        slider.slider.onValueChanged.AddListener(OnSliderValueChanged);

		//Bind events to update the visibility and selectable state when the menu is shown
		if(parentPanel != null)
		{
			parentPanel.OnWillShow += ParentPanel_OnWillShow;
		}
	}

	void ParentPanel_OnWillShow()
	{
		SetSliderQuietly(Volume);
	}

	void SetSliderQuietly(float value)
	{
		// The flag is cleared around the assignment so PlayVolumeChangedSound stays silent for any
		// change callback it raises, then restored to its earlier value rather than forced true.
		bool oldValue = soundsEnabled;
		soundsEnabled = false;

		slider.slider.normalizedValue = Volume;

		soundsEnabled = oldValue;
	}

    public void OnDisable()
    {
        slider.slider.onValueChanged.RemoveListener(OnSliderValueChanged);
    }

    void OnSliderValueChanged(float vol)
    {
		// Mute follows the slider itself: a value of about 0 mutes the channel, any other value
		// unmutes it.
		Muted = Mathf.Approximately(slider.slider.normalizedValue, 0f);
        // Direction is judged against the stored volume: at 0.5, a move to 0.6 writes 0.6 and
        // plays the increase sound and menuSliderUp rumble; a value equal to the stored volume
        // plays nothing.
        if (slider.slider.normalizedValue > Volume)
        {
            Volume = slider.slider.normalizedValue;
            PlayVolumeChangedSound(sfx_increaseVolume);
            SingletonMonoBehaviour<RumbleManager>.instance.PlayOneShot(SingletonMonoBehaviour<RumbleManager>.instance.menuSliderUp);
        }
        else if (slider.slider.normalizedValue < Volume)
        {
            Volume = slider.slider.normalizedValue;
            PlayVolumeChangedSound(sfx_decreaseVolume);
            SingletonMonoBehaviour<RumbleManager>.instance.PlayOneShot(SingletonMonoBehaviour<RumbleManager>.instance.menuSliderDown);
        }
    }

    void PlayVolumeChangedSound(string sfx)
    {
		// Silent when sounds are off or no sound group name is set.
		if (soundsEnabled &&
			!string.IsNullOrEmpty(sfx))
		{
	        MasterAudio.PlaySound(sfx);
		}
    }
}

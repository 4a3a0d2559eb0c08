// Stand-in for MasterAudio's DarkTonic.MasterAudio.SoundGroupVariation and PlaySoundResult (one voice of a sound group).
using UnityEngine;

namespace DarkTonic.MasterAudio {
    // A variation sits on a child object of its group with an AudioSource holding the clip. Once played it is
    // busy until stopped, faded out, or (unless the source loops) until its clip has run through at the
    // source's pitch. Playing at a transform or position moves the variation's object there; following keeps
    // it there. The source's volume is its own first volume times the volume asked for.
    public class SoundGroupVariation : MonoBehaviour {
        AudioSource source;
        bool originalsKnown;
        float originalPitch;
        float originalVolume;
        bool playing;
        float delayLeft;
        float playedFor;
        float fadeFrom;
        float fadeDuration;
        float fadeElapsed;
        bool fading;
        Transform followed;

        public AudioSource VarAudio {
            get {
                if (source == null) source = GetComponent<AudioSource>();
                return source;
            }
        }

        public GameObject GameObj {
            get { return gameObject; }
        }

        // The pitch the source had before this variation first played.
        public float OriginalPitch {
            get {
                KnowOriginals();
                return originalPitch;
            }
        }

        void KnowOriginals() {
            if (originalsKnown) return;
            originalPitch = VarAudio.pitch;
            originalVolume = VarAudio.volume;
            originalsKnown = true;
        }

        public bool IsPlaying {
            get { return playing && this != null; }
        }

        internal void Begin(float volumePercentage, float? pitch, float delay, Transform at, Vector3? position, bool follow) {
            KnowOriginals();
            VarAudio.Stop();
            VarAudio.pitch = pitch ?? originalPitch;
            VarAudio.volume = originalVolume * volumePercentage;
            fading = false;
            playing = true;
            playedFor = 0f;
            delayLeft = delay;
            followed = follow ? at : null;
            if (at != null) transform.position = at.position;
            else if (position.HasValue) transform.position = position.Value;
            if (delayLeft <= 0f) VarAudio.Play();
        }

        public void AdjustVolume(float volumePercentage) {
            fading = false;
            KnowOriginals();
            VarAudio.volume = originalVolume * volumePercentage;
        }

        internal void FadeOut(float fadeTime) {
            if (fadeTime <= 0f) {
                Stop();
                return;
            }
            fading = true;
            fadeFrom = VarAudio.volume;
            fadeDuration = fadeTime;
            fadeElapsed = 0f;
        }

        public void Stop(bool stopEndDetection = false, bool skipLinked = false) {
            if (!playing) return;
            playing = false;
            fading = false;
            followed = null;
            VarAudio.Stop();
        }

        void Update() {
            if (!playing) return;
            float dt = Time.unscaledDeltaTime;
            if (followed != null) transform.position = followed.position;
            if (delayLeft > 0f) {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                VarAudio.Play();
                dt = -delayLeft;
            }
            if (fading) {
                fadeElapsed += dt;
                VarAudio.volume = Mathf.Lerp(fadeFrom, 0f, fadeElapsed / fadeDuration);
                if (fadeElapsed >= fadeDuration) {
                    Stop();
                    return;
                }
            }
            if (!VarAudio.loop) {
                playedFor += dt * Mathf.Abs(VarAudio.pitch);
                if (playedFor >= VarAudio.clip.length) Stop();
            }
        }
    }

    public class PlaySoundResult {
        internal PlaySoundResult(SoundGroupVariation variation) {
            ActingVariation = variation;
        }

        public SoundGroupVariation ActingVariation { get; private set; }
    }
}

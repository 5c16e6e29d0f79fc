/*
 * Keeps an optional AudioSource in step with a frame position, with playback time taken as
 * frameIndex divided by fps; audio calls are skipped when no source is attached.
 */
using UnityEngine;

public class AttachedAudio{
	public  AudioSource attachedAudioSource;
	public  float frameIndex;
	public  float fps;
	public bool togglePlay = true;
	
	public void Play(){
		if(attachedAudioSource && !attachedAudioSource.isPlaying){
			attachedAudioSource.Play();
		}
	}
	public void Stop(){
		if(attachedAudioSource){
			attachedAudioSource.Stop();
		}
	}
	public void Toggle(){
		// togglePlay flips even with no source attached.
		if(togglePlay)
		{
			togglePlay = false;
			if(attachedAudioSource){
				attachedAudioSource.Pause();
			}
		}
		else
		{
			togglePlay = true;
			if(attachedAudioSource){
				// Resumes at the current frame, not where it paused: frameIndex 90 at fps 30 seeks
				// to 3 seconds.
				attachedAudioSource.time = frameIndex/fps;
				attachedAudioSource.Play();
			}
		}
	}
	public void Sync(){
		if(attachedAudioSource){
			attachedAudioSource.time = frameIndex/fps;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound groups: each group is a child object holding one AudioSource per sound. A source's
/// volume is its own volume times its group's volume; fades change the own volume.
/// </summary>
public class SoundManager : MonoBehaviour {

	class Fade {
		public AudioSource source;
		public float from, to, time, elapsed;
		public bool stop;
	}

	/// <summary>
	/// Resources folder the next LoadResourcesSound calls read from, e.g. "Sounds/BGM/".
	/// </summary>
	public string SoundFolder = "";

	Dictionary<string, GameObject> groups = new Dictionary<string, GameObject>();
	Dictionary<string, float> groupVolumes = new Dictionary<string, float>();
	Dictionary<AudioSource, string> groupOf = new Dictionary<AudioSource, string>();
	// Own volumes, taken from the source the first time the manager changes it.
	Dictionary<AudioSource, float> volumes = new Dictionary<AudioSource, float>();
	List<Fade> fades = new List<Fade>();

	public void CreateGroup(string group) {
		GameObject obj = new GameObject(group);
		obj.transform.parent = transform;
		groups[group] = obj;
		groupVolumes[group] = 1.0f;
	}

	public AudioSource LoadResourcesSound(string group, string name) {
		AudioSource source = groups[group].AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>(SoundFolder + name);
		groupOf[source] = group;
		return source;
	}

	public void Stop(string group) {
		foreach (AudioSource source in groups[group].GetComponents<AudioSource>()) {
			source.Stop();
		}
	}

	/// <summary>
	/// Sets the group's volume, applied on top of each source's own volume.
	/// </summary>
	public void SetVolume(string group, float volume) {
		groupVolumes[group] = volume;
		foreach (AudioSource source in groups[group].GetComponents<AudioSource>()) {
			SetOwnVolume(source, OwnVolume(source));
		}
	}

	/// <summary>
	/// Raises the source from silence to volume over time seconds.
	/// </summary>
	public void FadeInVolume(AudioSource source, float volume, float time) {
		StartFade(source, 0.0f, volume, time, false);
	}

	/// <summary>
	/// Lowers the source from its current volume to volume over time seconds, then stops it when
	/// stop is true.
	/// </summary>
	public void FadeOutVolume(AudioSource source, float volume, float time, bool stop) {
		StartFade(source, OwnVolume(source), volume, time, stop);
	}

	void StartFade(AudioSource source, float from, float to, float time, bool stop) {
		fades.RemoveAll(f => f.source == source);
		SetOwnVolume(source, from);
		fades.Add(new Fade { source = source, from = from, to = to, time = time, stop = stop });
	}

	float OwnVolume(AudioSource source) {
		if (!volumes.ContainsKey(source)) {
			volumes[source] = source.volume;
		}
		return volumes[source];
	}

	void SetOwnVolume(AudioSource source, float volume) {
		volumes[source] = volume;
		source.volume = volume * groupVolumes[groupOf[source]];
	}

	// Fades run on unscaled time, so slow motion does not slow them.
	void Update() {
		for (int i = fades.Count - 1; i >= 0; i--) {
			Fade f = fades[i];
			f.elapsed += Time.unscaledDeltaTime;
			SetOwnVolume(f.source, f.elapsed >= f.time ? f.to : Mathf.Lerp(f.from, f.to, f.elapsed / f.time));
			if (f.elapsed >= f.time) {
				fades.RemoveAt(i);
				if (f.stop) {
					f.source.Stop();
				}
			}
		}
	}
}

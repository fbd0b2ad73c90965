/*
 * Plays the music and the sound effects from Resources/Sounds through two AudioSources on one
 * object that is kept across scene loads.
 */
using UnityEngine;

public static class Sound {

    public enum eType {
        Bgm,
        Se
    }

    private static GameObject holder;
    private static AudioSource bgm;
    private static AudioSource se;

    private static void Init() {
        if (holder) return;
        holder = new GameObject("Sound");
        Object.DontDestroyOnLoad(holder);
        bgm = holder.AddComponent<AudioSource>();
        bgm.loop = true;
        se = holder.AddComponent<AudioSource>();
        new Volume().SetAllVolume();
    }

    public static void PlayBgm(string name) {
        Init();
        if (bgm.isPlaying && bgm.clip != null && bgm.clip.name == name) return;
        bgm.clip = Resources.Load<AudioClip>("Sounds/Bgm/" + name);
        bgm.Play();
    }

    public static void StopBgm() {
        Init();
        bgm.Stop();
    }

    public static void PlaySe(string name) {
        Init();
        se.PlayOneShot(Resources.Load<AudioClip>("Sounds/Se/" + name));
    }

    public static void SetVolume(eType type, float value) {
        Init();
        (type == eType.Bgm ? bgm : se).volume = value;
    }
}

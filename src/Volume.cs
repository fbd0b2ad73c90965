/*
 * Serializable sound settings. It holds BGM and SE volumes, and each setter both stores a value
 * and applies it to Sound.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Volume{
	public float Bgm;
	public float Se;
	
	public Volume(){
		// The defaults are 0.5 squared for BGM, giving 0.25, and 0.7 squared for SE, giving 0.49.
		Bgm = Mathf.Pow( 0.5f, 2 );
		Se = Mathf.Pow( 0.7f, 2 );
	}

	public void SetBgm( float value ){
		Bgm = value;
		Sound.SetVolume( Sound.eType.Bgm, value );
	}
	
	public void SetSe( float value ){
		Se = value;
		Sound.SetVolume( Sound.eType.Se, value );
	}

	/// <summary>
	/// Re-applies stored values without changing them, for example after the settings are loaded.
	/// </summary>
	public void SetAllVolume(){
		Sound.SetVolume( Sound.eType.Bgm, Bgm );
		Sound.SetVolume( Sound.eType.Se, Se );
	}
}

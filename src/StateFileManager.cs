/*
 * Persists game state in PlayerPrefs. Each object is BinaryFormatter-serialized, Base64-encoded,
 * and stored under a fixed key. Every public Save method writes one key and then flushes
 * PlayerPrefs. Several of them read their data directly from other manager singletons, which must
 * therefore exist first. Loads return the type's default when the key is absent, and
 * deserialization goes through StateBinder, which rejects types outside an allowed set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Remoting;
using UnityEngine;

public class StateFileManager : SingletonMonoBehaviour<StateFileManager>{
	/// <summary>
	/// Writes a value without flushing it to disk. It returns false only when PlayerPrefs throws
	/// PlayerPrefsException; any serialization failure propagates to the caller.
	/// </summary>
	bool Save<T>
	(
		string prefKey,// セーブ名
		T serializableObject  // シリアライズ可能なオブジェクト
	)
	{
		// BinaryFormatter で シリアライズ（バイナリ変換）
		MemoryStream memoryStream = new System.IO.MemoryStream();
		BinaryFormatter binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		
		binaryFormatter.Serialize(memoryStream, serializableObject);
		
		// バイナリを、文字列に変換
		string system_string = System.Convert.ToBase64String(memoryStream.ToArray());
		
		// バイナリ化した文字列を保存
		try{
			PlayerPrefs.SetString(prefKey, system_string);
		}catch(PlayerPrefsException e){
			Debug.LogError(e.Message);
			return false;
		}
		return true;
	}
	
	T Load<T>(string prefKey)
	{
		// セーブデータがない場合、既定値を返す
		if (!PlayerPrefs.HasKey(prefKey)) {
			// For reference types this is null. For DateTime it is the default DateTime value, so
			// callers need their own check for the no-save case.
			return default(T);
		}
		
		// シリアライズ時と逆のデシリアライズ処理
		BinaryFormatter binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		// Without this binder, the stream could name any loadable type.
		binaryFormatter.Binder = new StateBinder();
		string system_string = PlayerPrefs.GetString(prefKey);
		MemoryStream memory_stream = new System.IO.MemoryStream(System.Convert.FromBase64String(system_string));
		// Corrupt Base64 or a stream that names a rejected type throws here; nothing in this
		// method catches it.
		T obj = (T)binaryFormatter.Deserialize(memory_stream);
		
		return obj;
	}
	
	public void SaveAppVersion(string data){
		this.Save("version", data);
		PlayerPrefs.Save();
	}

	public string LoadAppVersion(){
		string data = this.Load<string>("version");
		// When no version has been saved, null becomes "xxx".
		return data == null ? "xxx" : data;
	}

	public void SaveEndTime(DateTime data){
		this.Save("end_time", data);
		PlayerPrefs.Save();
	}

	public DateTime LoadEndTime(){
		return this.Load<DateTime>("end_time");
	}

	public void SaveTutorial(TutorialState data){
		this.Save("tutorial", data);
		PlayerPrefs.Save();
	}
	
	public TutorialState LoadTutorial()
	{
		return this.Load<TutorialState>("tutorial");
	}

	public void SavePlayerState(PlayerState data){
		// The key "money" holds the whole PlayerState. The Save and Load pair in each group must
		// use the same key, or saved data stops being found.
		this.Save("money", data);
		PlayerPrefs.Save();
	}
	
	public PlayerState LoadPlayerState()
	{
		return this.Load<PlayerState>("money");
	}

	//キャラクターのﾃﾞｰﾀ書き込み
	public void SaveCharaState(){
		// Saves the live array held by CharaStateManager, not a value passed in by the caller.
		var data = SingletonMonoBehaviour<CharaStateManager>.Instance.chara;
		this.Save("chara_state", data);
		PlayerPrefs.Save();
	}
	
	//キャラクターのデータ読み込み
	public CharaState[] LoadCharaState(){
		return this.Load<CharaState[]>("chara_state");
	}

	public void SaveExCharaState(){
		var data = SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara;
		this.Save("ex_chara_state", data);
		PlayerPrefs.Save();
	}
	
	public ExCharaState[] LoadExCharaState(){
		return this.Load<ExCharaState[]>("ex_chara_state");
	}

	//ボスのデータ書き込み
	public void SaveBossState(){
		var data = SingletonMonoBehaviour<BossStateManager>.Instance.boss_state;
		this.Save("boss_state", data);
		PlayerPrefs.Save();
	}
	
	//ボスのデータ読み込み
	public BossStateClass LoadBossState(){
		return this.Load<BossStateClass>("boss_state");
	}

	public void SaveRaidBossState(){
		var data = SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state;
		this.Save("raid_boss_state", data);
		PlayerPrefs.Save();
	}
	
	//ﾚｲﾄﾞのデータ読み込み
	public RaidBossStateClass LoadRaidBossState(){
		return this.Load<RaidBossStateClass>("raid_boss_state");
	}
	
	//商品のデータ書き込み
	public void SaveProductState(){
		var data = SingletonMonoBehaviour<ProductStateManager>.Instance.product;
		this.Save("product_state", data);
		PlayerPrefs.Save();
	}
	
	//商品のデータ読み込み
	public ProductState[] LoadProductState(){
		return this.Load<ProductState[]>("product_state");
	}
	
	public void SaveRaidItemState(){
		var data = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item;
		this.Save("raid_item_state", data);
		PlayerPrefs.Save();
	}
	
	public RaidItemState LoadRaidItemState(){
		return this.Load<RaidItemState>("raid_item_state");
	}

	// 保存した型だけを読み込む
	class StateBinder : SerializationBinder {
		/// <summary>
		/// Lists the generic definitions that are allowed: Dictionary, KeyValuePair, and the
		/// definition behind EqualityComparer&lt;DateTime&gt;.Default. The last one lets a
		/// dictionary's default comparer deserialize.
		/// </summary>
		static readonly Type[] generics = { typeof(Dictionary<,>), typeof(KeyValuePair<,>), EqualityComparer<DateTime>.Default.GetType().GetGenericTypeDefinition() };

		public override Type BindToType(string assemblyName, string typeName) {
			// This overload returns null for an unknown type, and null is turned into the
			// exception below.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(type == null || !IsStateType(type)) throw new SerializationException("not a saved type: " + typeName);
			return type;
		}

		/// <summary>
		/// Recurses through arrays and generic arguments. For example, CharaState[] becomes
		/// CharaState, which is in this assembly, so it is allowed. Dictionary&lt;string,int&gt; is
		/// allowed because its definition is listed and string and int both pass. Types from other
		/// assemblies fail unless they are primitives, string or DateTime.
		/// </summary>
		static bool IsStateType(Type type) {
			if(type.IsArray) return IsStateType(type.GetElementType());
			if(type.IsGenericType) return Array.IndexOf(generics, type.GetGenericTypeDefinition()) >= 0 && Array.TrueForAll(type.GetGenericArguments(), IsStateType);
			return type.Assembly == typeof(StateFileManager).Assembly || type.IsPrimitive || type == typeof(string) || type == typeof(DateTime);
		}
	}
}

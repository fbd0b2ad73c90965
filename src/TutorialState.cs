/*
 * Serializable record of tutorial progress. It holds the current step plus one flag each for steps
 * T8 to T12, and EndTutorial marks every part complete.
 */
using UnityEngine;
using System;

[Serializable]
public class TutorialState {
	private State state_;
	public bool isT8;
	public bool isT9;
	public bool isT10;
	public bool isT11;
	public bool isT12;
	
	public State state{
		get{return state_;}
		set{state_ = value;}
	}
	
	/// <summary>
	/// A new state starts at T1 with every flag false unless a step is passed in.
	/// </summary>
	public TutorialState(State s = State.T1) {
		this.state = s;
		this.isT8 = false;
		this.isT9 = false;
		this.isT10 = false;
		this.isT11 = false;
		this.isT12 = false;
	}
	
	public void EndTutorial(){
		state = State.END;
		isT8 = true;
		isT9 = true;
		isT10 = true;
		isT11 = true;
		isT12 = true;
	}
	
	public bool isEnd(){
		return state == State.END;
	}
	
	public bool isPrevMiddle(){
		// Relies on enum order: true for T0 through T12 and false for MIDDLE and END.
		return state < State.MIDDLE;
	}
	
	/// <summary>
	/// Enum values are stored as integers when serialized and compared by order, so inserting or
	/// reordering members changes the meaning of saved data.
	/// </summary>
	public enum State {
		T0,   //ゲーム画面
		T1,   //農園に戻る
		T2,   //農園進めるとこ
		T3,   //お金の説明
		T4,   //ボタン押してみて
		T5,   //農園進めるとこ
		T6,
		T7,   //戦闘に行こう
		T8,   //戦闘の説明
		T9,   //お金の説明
		T10,
		T11,   //クリア報酬の説明
		T12,   //自動攻撃の説明
		MIDDLE,
		END,  //終わり
	};
}

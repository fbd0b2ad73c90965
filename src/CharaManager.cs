using UnityEngine;


//プレーヤの戦士の情報関連のクラス
public class CharaManager : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// Runs in LateUpdate so it reads the target's position after the target has moved this frame;
/// height and pitch stay as set.
/// </summary>
public class FollowCharacter : MonoBehaviour {

	public Transform MainTarget;	//カメラの追跡ターゲット

	// Update is called once per frame
	void Update () {

	}

	//更新処理が終わる直前に呼ばれる LateUpdateへ
	void LateUpdate()
	{		
		//追跡中のオブジェクトと同じx座標に移動する
		transform.position = new Vector3(MainTarget.position.x, transform.position.y, MainTarget.position.z);
		//追跡中のオブジェクトと同じy軸で回転する
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, MainTarget.eulerAngles.y, transform.eulerAngles.z);
	}
}

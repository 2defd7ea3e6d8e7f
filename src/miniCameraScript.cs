using UnityEngine;

/// <summary>
/// Same follow logic as FollowCharacter: copies x, z and yaw from the target in LateUpdate, keeping
/// its own height and tilt.
/// </summary>
public class miniCameraScript : MonoBehaviour {

    public Transform MiniMapTarget;	//カメラの追跡ターゲット

    // Update is called once per frame
    void Update()
    {

    }

    //更新処理が終わる直前に呼ばれる LateUpdateへ
    void LateUpdate()
    {
        //追跡中のオブジェクトと同じx座標に移動する
        transform.position = new Vector3(MiniMapTarget.position.x, transform.position.y, MiniMapTarget.position.z);
        //追跡中のオブジェクトと同じy軸で回転する
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, MiniMapTarget.eulerAngles.y, transform.eulerAngles.z);
    }

}

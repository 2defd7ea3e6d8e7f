/*
 * Draws a render texture through a material into the upper-left of the screen, sized as fractions
 * of the current screen so it scales with resolution.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {
    public RenderTexture MiniMapTexture;
    public Material MiniMapMaterial;
    //アイテムの表示位置
    private float offset;
	// Use this for initialization
	void Awake () {
        offset = 10.0f;
	}
	
	void OnGUI () {

        //ミニマップ表示領域の定義
        Rect miniMapArea = new Rect(
            0.03f * Screen.width, //ミニマップ左
            0.05f * Screen.height, //ミニマップ上
            0.18f * Screen.width, //ミニマップ横
            0.28f * Screen.height                   //ミニマップ縦
            );

        //ミニマップ描画(描画レイアウトが更新されたら)
        if (Event.current.type == EventType.Repaint)
        {
            // Drawing only on Repaint skips the other OnGUI passes.
            Graphics.DrawTexture(miniMapArea, MiniMapTexture, MiniMapMaterial);
        }
    }
}

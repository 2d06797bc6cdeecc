/*
 * Fits the camera to a fixed design size and letterboxes it. It records a pixel scale factor and
 * the width of the side or top bars. Other scripts use setScaling and getScale to size GUI
 * elements, and the space fields to offset positions. getTouchUp and getTouchDown hit-test
 * GUITextures against the mouse. A single shared background camera clears the bars to black.
 */
using UnityEngine;

public class telretia2DScript : MonoBehaviour {

	// 設定用のゲーム画面サイズ
	public float gameWidth;
	public float gameHeight;
	public float spaceWidth;
	public float spaceHeight;
	
	static  Camera _backgroundCamera;
	
	float scaling = 1;
	
	/// <summary>
	/// 初期化_1
	/// </summary>
	void Awake() {
	    Camera camera = gameObject.GetComponent<Camera>();
     
	    // Rect を計算するためのアスペクト比を求める
	    float targetAspect = gameHeight / gameWidth;
     
	    // 画面のアスペクト比を求める
	    float windowAspect = ((float)Screen.height) / ((float)Screen.width);
     
	    // 比率を求める
	    if( targetAspect > windowAspect ) {
	        // The screen is wider than the design, so the height fills the screen and bars go left
	        // and right.
	        float normalizedWidth = windowAspect / targetAspect;

			camera.rect    = new Rect( (1.0f - normalizedWidth) * 0.5f, 0.0f, normalizedWidth, 1.0f );
			scaling        = Screen.height / gameHeight;
			spaceWidth     = (Screen.width * (1.0f - normalizedWidth) * 0.5f);
	    } else {
	        // Example: a 640x960 design on a 1080x1920 screen gives 1.5/1.777 = 0.84375. The rect
	        // y is 0.078125, scaling is 1080/640 = 1.6875, and spaceHeight is 150 pixels.
	        float normalizedHeight = targetAspect / windowAspect;

			camera.rect    = new Rect( 0, (1.0f - normalizedHeight) * 0.5f, 1.0f, normalizedHeight );
			scaling        = Screen.width / gameWidth;
			spaceHeight    = (Screen.height * (1.0f - normalizedHeight) * 0.5f);
	    }
	}
	
	/// <summary>
	///  初期化_2
	/// </summary>
	void Start () {
		CreateBackgroundCamera();
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
	}
	private void CreateBackgroundCamera()
	{
		// The camera is static, so later instances reuse it while it still exists.
		if( _backgroundCamera != null ) return;
		
		GameObject backgroundCameraGO = new GameObject( "Background Color Camera" );
		_backgroundCamera = backgroundCameraGO.AddComponent<Camera>();
		// Depth -99 draws before the other cameras, and cullingMask 0 renders nothing. This only
		// clears to black, which fills the area outside the main camera rect.
		_backgroundCamera.depth			= -99;
		_backgroundCamera.fieldOfView	= 1;
		_backgroundCamera.farClipPlane	= 1.1f;
		_backgroundCamera.nearClipPlane	= 1.0f;

		_backgroundCamera.cullingMask			= 0;	// Don't render anything
		_backgroundCamera.depthTextureMode		= DepthTextureMode.None;
		_backgroundCamera.backgroundColor		= Color.black;
		_backgroundCamera.renderingPath			= RenderingPath.VertexLit;
		_backgroundCamera.clearFlags			= CameraClearFlags.SolidColor;
		_backgroundCamera.useOcclusionCulling	= false;
		
		backgroundCameraGO.hideFlags	= HideFlags.NotEditable;
	}
	/// <summary>
	/// サイズ調整(間隔、テキストの大きさ等)
	/// </summary>
	public void setScaling ( GameObject obj ) {
		// GUITextureだったら
		if( obj.GetComponent<GUITexture>() != null ) {
			Rect rc = obj.transform.guiTexture.pixelInset;
			rc.x      = rc.x * this.scaling;
			rc.y      = rc.y * this.scaling;
			rc.width  = rc.width * this.scaling;
			rc.height = rc.height * this.scaling;
			obj.transform.guiTexture.pixelInset = rc;
		}
		// GUITextだったら
		if( obj.GetComponent<GUIText>() != null ) {
			Vector2 pos   = obj.transform.guiText.pixelOffset;
			pos.x = pos.x * this.scaling;
			pos.y = pos.y * this.scaling;
			obj.transform.guiText.pixelOffset = pos;
			float font = obj.transform.guiText.fontSize;
			font = font * this.scaling;
			// The font size is truncated. For example, 15 × 1.6875 = 25.3 becomes 25.
			obj.transform.guiText.fontSize = (int)font;
		}
	}
	
	/// <summary>
	/// Screenサイズからこのキャンパスサイズに変換させたいなら
	/// </summary>
	public float getScale () {
		return this.scaling;
	}
	
	/// <summary>
	/// タッチを検知(上げた時)
	/// </summary>
	public bool getTouchUp( GameObject obj ) {
		bool rtnFlg = false;
		// GUITextureだったら
		if( Input.GetMouseButtonUp(0) && obj.GetComponent<GUITexture>() != null ) {
			Rect rc = obj.transform.guiTexture.pixelInset;
			// The mouse position is in full-screen pixels. Subtracting the bar widths puts it in
			// game-area pixels to compare with the already scaled pixelInset. The strict
			// comparisons exclude the edges. Only mouse button 0 on a GUITexture can return true.
			if( Input.mousePosition.x - spaceWidth > rc.x
			&&  Input.mousePosition.x - spaceWidth < rc.x + rc.width
			&&  Input.mousePosition.y - spaceHeight > rc.y
			&&  Input.mousePosition.y - spaceHeight < rc.y + rc.height ) {
				rtnFlg = true;
			}
		}
		return rtnFlg;
	}
	
	/// <summary>
	/// タッチを検知(押されている時)
	/// </summary>
	public bool getTouchDown( GameObject obj ) {
		bool rtnFlg = false;
		// GUITextureだったら
		if( Input.GetMouseButtonDown(0) && obj.GetComponent<GUITexture>() != null ) {
			Rect rc = obj.transform.guiTexture.pixelInset;
			// This is the same test as getTouchUp, but it is true only on the frame the button is
			// pressed.
			if( Input.mousePosition.x - spaceWidth > rc.x
			&&  Input.mousePosition.x - spaceWidth < rc.x + rc.width
			&&  Input.mousePosition.y - spaceHeight > rc.y
			&&  Input.mousePosition.y - spaceHeight < rc.y + rc.height ) {
				rtnFlg = true;
			}
		}
		return rtnFlg;
	}

}

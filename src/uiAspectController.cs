/*
 * Keeps a RectTransform at the aspect ratio of its initial size, centred and as large as fits the
 * screen, once in Start and every frame when isUpdate is set.
 */
using UnityEngine;

public class uiAspectController : MonoBehaviour {

    public bool isUpdate;
	
	private RectTransform _rt;
	private float _aspect;
	private float _screenAspect;

    void Start()
	{
	    _rt = GetComponent<RectTransform>();
		
		//狙ったアスペクト比
		_aspect = _rt.sizeDelta.x / _rt.sizeDelta.y;
		
		keepAspect();
	}
	
	void Update()
	{
	    if(isUpdate){
		    keepAspect();
		}
	}
	
	void keepAspect()
	{
	    //位置を調整
        _rt.anchoredPosition = new Vector2(0,0);
		
		//スクリーンの縦横比
		_screenAspect = (float)Screen.width / (float)Screen.height;
		
		// e.g. target 0.667 on a 1080×1920 screen (0.5625): the target is wider, so width 1080 and
		// height 1620.
		if(_aspect > _screenAspect)
		{
			//横のサイズにあわせる
			float x = (float)Screen.width;
			float y = x / _aspect;
			_rt.sizeDelta = new Vector2(x, y);
		} else
		{
			//縦のサイズにあわせる
			float y = (float)Screen.height;
			float x = y * _aspect;
			_rt.sizeDelta = new Vector2(x, y);
		}
    }
	
}

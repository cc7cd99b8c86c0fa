/*
 * Keeps a ScrollRect's content snapped so that one child sits at the centre, along either the
 * horizontal or the vertical axis. Init positions the content on a chosen child. Drag callbacks
 * then move the content by hand, damping the motion at the ends of the list. OnEndDrag picks the
 * nearest stored child position, which Update eases toward until MoveFinish notifies the centred
 * child. On every frame while dragging or moving, ResizeItems passes each child a factor based on
 * its distance from the view centre. _childrenPos, _curCenterChildIndex and isMoving are public
 * and are also read or written by outside code such as UISelectScene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class UIScrollRectCenter : MonoBehaviour, IDragHandler, IBeginDragHandler ,IEndDragHandler  {
	/// <summary>
	/// Chooses which axis the drag, snapping and resize code uses; every switch on it ignores any
	/// other value.
	/// </summary>
	public ScrollDir Dir;

	/// <summary>
	/// True while UpdateContentPos is easing the content toward _targetPos; set by OnEndDrag and
	/// cleared when the gap falls under 0.01 or a new drag begins.
	/// </summary>
	bool _isCentering = false;
	ScrollRect _scrollView;
	public Transform _content;
	public float _targetPos;
	/// <summary>
	/// Content local positions, one per child, on which each child is centred; FindClosestChildPos
	/// and InitContentPos index into this list by child index.
	/// </summary>
	public List<float> _childrenPos = new List<float> ();
	/// <summary>
	/// Returns null while _curCenterChildIndex is -1, which OnBeginDrag sets for the length of a
	/// drag, or when the index is past the last child.
	/// </summary>
	public GameObject CurCenterChildItem {
		get { 
			GameObject child = null;
			if (_content != null && _curCenterChildIndex >= 0 && _curCenterChildIndex < _content.childCount) {
				child = _content.GetChild (_curCenterChildIndex).gameObject;
			}
			return child;
		}
	}
	public int _curCenterChildIndex = 0;
	LayoutGroup layoutGroup;
	float spacing = 0f;
	float scaleFactorImg;

	/// <summary>
	/// Fired at drag end, before the easing finishes; the vertical event carries the newly chosen
	/// child index.
	/// </summary>
	public System.Action OnHorizontalDragEnd;
    public System.Action<int> OnVerticalDragEnd;
	/// <summary>
	/// Makes the first Update resize items once, even when nothing is moving.
	/// </summary>
	bool initUpdate = true;

	/// <summary>
	/// Fraction of the remaining gap covered per second; at 10 and 60 fps, each frame closes about
	/// 0.16 of the gap.
	/// </summary>
	public float MoveToCenterSpeed = 10f;

	/// <summary>
	/// Requires a ScrollRect on the same GameObject; without one, _content stays unset and later
	/// calls on it fail.
	/// </summary>
	void Awake () {
		_scrollView = GetComponent<ScrollRect>();
		if (_scrollView == null) {
			Debug.LogError ("ScrollRect is null");
			return;
		}
		_content = _scrollView.content;
	}
	// Use this for initialization
	void Start () {
		ResizeItems ();
	}

	/// <summary>
	/// The onInit callback runs first so that callers can create the content children before
	/// positions are read. InitContentPos then jumps straight to initIndex, so _childrenPos must
	/// already hold that index.
	/// </summary>
	public void Init(int initIndex, System.Action onInit)
	{
		if (onInit != null) {
			onInit ();
		}
		GetChildPos ();
		InitContentPos (initIndex);
		_curCenterChildIndex = initIndex;
		MoveFinish ();

		ResizeItems ();
	}

	// Update is called once per frame
	void Update () {
		if (_isCentering) {
			UpdateContentPos ();
		}
		// Rescaling only runs while something moves, so a resting list costs nothing per frame.
		if (initUpdate || isMoving || isDraging) {
			initUpdate = false;
			ResizeItems ();
		}

	}

	/// <summary>
	/// Mathf.Lerp clamps its factor, so a frame long enough that MoveToCenterSpeed times deltaTime
	/// reaches 1 snaps straight onto _targetPos.
	/// </summary>
	public void UpdateContentPos()
	{
       Vector3 v = _content.localPosition;
		switch (Dir) {
		case ScrollDir.Horizontal:
			v.x = Mathf.Lerp (_content.localPosition.x, _targetPos, MoveToCenterSpeed * Time.deltaTime);
			_content.localPosition = v;
			if (Math.Abs (_content.localPosition.x - _targetPos) < 0.01f) {
				_isCentering = false;
                    MoveFinish ();	
			}
			break;

		case ScrollDir.Vertical:
            
            v = _content.localPosition;
            v.y = Mathf.Lerp(_content.localPosition.y, _targetPos, MoveToCenterSpeed * Time.deltaTime);
			_content.localPosition = v;
			if (Math.Abs (_content.localPosition.y - _targetPos) < 0.01f) {
				_isCentering = false;
                    MoveFinish ();
			}
			break;
		}
	}

	/// <summary>
	/// Sets the content position directly with no easing; the other axes are zeroed, not kept.
	/// </summary>
	public void InitContentPos(int currCenternIndxe)
	{
		switch (Dir) {
		case ScrollDir.Horizontal:
			_content.localPosition = new Vector3 (_childrenPos[currCenternIndxe], 0, 0);
			break;
		case ScrollDir.Vertical:
			_content.localPosition = new Vector3 (0, _childrenPos[currCenternIndxe], 0);
			break;
		}
	}

	float GetChildItemWidth(int index) {
		return (_content.GetChild (index) as RectTransform).sizeDelta.x;
	}

	float GetChildItemHeight(int index) {
		return (_content.GetChild (index) as RectTransform).sizeDelta.y;
	}

	/// <summary>
	/// For each child, the factor is its world distance to the view pivot divided by half the
	/// view's width or height. For example, a child 150 away in a view 600 high gets 150 / 300 =
	/// 0.5, and a centred child gets 0. Both the child's own IUIScrollRectItem and those
	/// GameUtil.GetComponentsInChildren finds under it are told the factor.
	/// </summary>
	public void ResizeItems () {
		 
        RectTransform viewRect = _scrollView.GetComponent<RectTransform>();
		Vector3 viewPos = viewRect.position;
		for (int i = 0; i < _content.childCount; i++) {
			RectTransform item = _content.GetChild (i) as RectTransform;
			Vector3 itemPos = item.position;
			float distance = Vector3.Distance (itemPos, viewPos);
			if (Dir == ScrollDir.Horizontal) {
				scaleFactorImg = distance / (viewRect.rect.width / 2f);
			} else {
				scaleFactorImg = distance / (viewRect.rect.height / 2f);
			}
			IUIScrollRectItem scrollViewItem = item.GetComponent<IUIScrollRectItem> ();
			if (scrollViewItem != null) {
				scrollViewItem.OnResizeItem (this, scaleFactorImg);
			}
            List<IUIScrollRectItem> uiWidgets = GameUtil.GetComponentsInChildren<IUIScrollRectItem>(item.transform);
            if (uiWidgets.Count > 0)
            {
                foreach (IUIScrollRectItem widget in uiWidgets)
                {
                    widget.OnResizeItem(this, scaleFactorImg);
                }
            }
        }
	}


	/// <summary>
	/// True for any index outside 0 to childCount − 1, meaning there is no neighbour in that
	/// direction.
	/// </summary>
	bool isBorderIndex(int index)
	{
		bool isBorder = (index < 0 || index >= _scrollView.content.childCount);
		if (isBorder) {
			return true;
		}
		return false;
	}

	Vector3 dragPosStart;
	Vector3 dragPosCur;
	Vector3 dragPosPre;
	Vector3 dragPosDeltaStart;
	Vector3 dragPosDeltaPre;
    /// <summary>
    /// Vertical drag multiplier used past the ends of the list; the horizontal case uses a fixed
    /// 0.1 instead.
    /// </summary>
    public const float DRAG_BORDER_OFFSET_FACTOR = 0.4f;
	int _preCenterIndex = 0;

	public bool isDraging;
	/// <summary>
	/// Only the pointer's movement since the last event is applied; the movement since drag start
	/// only chooses the direction. The nearest child is looked up again on every event so that the
	/// border test follows the content as it moves.
	/// </summary>
	public void OnDrag (PointerEventData eventData)
	{
		dragPosPre = dragPosCur;
		dragPosCur = mousePosInScreen;
		dragPosDeltaStart = dragPosCur - dragPosStart;
		dragPosDeltaPre = dragPosCur - dragPosPre;

		int borderIndex = 0;
		if (Dir == ScrollDir.Horizontal)
        {
            FindClosestChildPos(_content.localPosition.x, out _preCenterIndex);
		} else if (Dir == ScrollDir.Vertical) {
			FindClosestChildPos (_content.localPosition.y, out _preCenterIndex);
		}
		switch (Dir) {
		case ScrollDir.Horizontal:
			if(dragPosDeltaStart.x > 0)
			{
				borderIndex = _preCenterIndex - 1;
			}
			else
			{
				borderIndex = _preCenterIndex + 1;
			}


			break;
		case ScrollDir.Vertical:
			// For example, if the pointer has moved down since the drag began, the neighbour
			// checked is the previous index; dragging down from index 0 therefore tests −1, which
			// is a border.
			if (dragPosDeltaStart.y < 0) {
				borderIndex = _preCenterIndex - 1;
			} else {
				borderIndex = _preCenterIndex + 1;
			}
			break;
		}
		bool isBorder = isBorderIndex (borderIndex);
        Vector3 deltaPos = new Vector3();
		// Off the ends, horizontal motion is cut to a tenth. Vertical motion is 1.5 times the
		// pointer delta inside the list and 0.4 times at a border.
		if (Dir == ScrollDir.Horizontal) {
			deltaPos.x = dragPosDeltaPre.x * (!isBorder ? 1f : 0.1f);
		} else {
			deltaPos.x = 0;
		}
		if (Dir == ScrollDir.Vertical) {
			deltaPos.y = dragPosDeltaPre.y * (!isBorder ? 1.5f : DRAG_BORDER_OFFSET_FACTOR);
		} else {
			deltaPos.y = 0;
		}
		deltaPos.z = 0;
		_scrollView.content.localPosition = _scrollView.content.localPosition + deltaPos;
	}

	/// <summary>
	/// Picks the stored position nearest the current content position as the snap target, and its
	/// index becomes the centred child. The callbacks fire at once, and the content then eases
	/// there through Update.
	/// </summary>
	public void OnEndDrag (PointerEventData eventData)
	{
		switch (Dir) {
		case ScrollDir.Horizontal:
			_targetPos = FindClosestChildPos(_content.localPosition.x, out _curCenterChildIndex);
			if (OnHorizontalDragEnd != null) {
				OnHorizontalDragEnd ();
			}
			break;
		case ScrollDir.Vertical:
			_targetPos = FindClosestChildPos(_content.localPosition.y, out _curCenterChildIndex);
			if (OnVerticalDragEnd != null) {
                    OnVerticalDragEnd(_curCenterChildIndex);
			}
			break;
		}
		isDraging = false;
		isMoving = true;
		_isCentering = true;
	}


	/// <summary>
	/// MultiplyVector applies this transform's rotation and scale but not its translation; only
	/// differences between these values are used, in OnDrag.
	/// </summary>
	public Vector3 mousePosInScreen {
		get {
			return this.transform.worldToLocalMatrix.MultiplyVector (MonoBehaviourSingleton<UISystem>.GetSingleton().camera.ScreenToWorldPoint (Input.mousePosition));
		}
		private set{
		}
	}

	/// <summary>
	/// Stops any easing in progress so that the drag and UpdateContentPos do not both move the
	/// content.
	/// </summary>
	public void OnBeginDrag (PointerEventData eventData)
	{
        _isCentering = false;
		isDraging = true;
		dragPosPre = dragPosCur = dragPosStart = mousePosInScreen;
		_preCenterIndex = _curCenterChildIndex;
		// Clears the centred index so CurCenterChildItem reports no item until the drag ends.
		_curCenterChildIndex = -1;
    }


    /// <summary>
    /// Animates with iTween over 0.5 s using easeOutExpo, and iTween calls MoveFinish on this
    /// GameObject when done. It does not change _targetPos or _isCentering.
    /// </summary>
    public void SetItemToCenter(int index, ScrollDir dir)
	{
		Transform trans = _content.GetChild (index);
		if (trans) {
			float distance = Vector3.Distance (trans.position, _scrollView.transform.position);
			switch (dir) {
			case ScrollDir.Horizontal:
				// The full 3D distance is signed by which side of the view the item lies on; an
				// item left of centre gives a negative distance, so the content moves right.
				if (trans.position.x < _scrollView.transform.position.x) {
					distance = -distance;
				}
				isMoving = true;
				iTween.MoveTo (_content.gameObject, _content.transform.position + Vector3.left * distance, 0.5f, "MoveFinish", this.gameObject, iTween.EaseType.easeOutExpo);
				break;
			case ScrollDir.Vertical:
				if (trans.position.y > _scrollView.transform.position.y) {
					distance = -distance;
				}
				isMoving = true;
				iTween.MoveTo (_content.gameObject, _content.transform.position + Vector3.up * distance, 0.5f, "MoveFinish", this.gameObject, iTween.EaseType.easeOutExpo);
				break;
			}
		}
	}
	/// <summary>
	/// Set while either the iTween move or the post-drag easing runs, and cleared only by
	/// MoveFinish; UISelectScene ignores clicks on other items while it is true.
	/// </summary>
	public bool isMoving = false;
	/// <summary>
	/// Notifies the centred child's own IUIScrollRectItem and every one
	/// GameUtil.GetComponentsInChildren returns under it.
	/// </summary>
	public void MoveFinish()
	{
		isMoving = false;
        if (CurCenterChildItem)
        {
            var uiScrollScrollItem = GameUtil.GetComponentInChildren<IUIScrollRectItem>(CurCenterChildItem.transform);
            if (uiScrollScrollItem != null)
            {
                uiScrollScrollItem.OnMoveToCenter(this);
            }
            List<IUIScrollRectItem> uiWidgets = GameUtil.GetComponentsInChildren<IUIScrollRectItem>(CurCenterChildItem.transform);
            if (uiWidgets.Count > 0)
            {
                foreach (IUIScrollRectItem widget in uiWidgets)
                {
                    widget.OnMoveToCenter(this);
                }
            }
        }
		
	}

	/// <summary>
	/// Linear scan for the smallest absolute distance; ties keep the lower index because the
	/// comparison is strict. An empty list returns 0 with index −1.
	/// </summary>
	public float FindClosestChildPos(float currentPos, out int curCenterChildIndex) {
		float closestChildPos = 0;
		float closestDistance = Mathf.Infinity;
		curCenterChildIndex = -1;
		for (int i = 0; i < _childrenPos.Count; i++) {
			float childPos = _childrenPos [i];
			float dist = Mathf.Abs (childPos - currentPos);
			if (dist < closestDistance) {
				closestDistance = dist;
				closestChildPos = childPos;
				curCenterChildIndex = i;
			}
		}
		return closestChildPos;
	}
}

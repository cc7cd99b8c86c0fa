using UnityEngine;
using UnityEngine.UI;

// The other half of UIScrollRectCenter: the content position that centres each child, from the children's sizes and the layout's spacing.
// It wakes before the other scripts of its view, which call Init from their Awake (the project's script order).
[DefaultExecutionOrder(-100)]
public partial class UIScrollRectCenter
{
	void GetChildPos()
	{
		_childrenPos.Clear();
		layoutGroup = _content.GetComponent<LayoutGroup>();
		HorizontalOrVerticalLayoutGroup group = layoutGroup as HorizontalOrVerticalLayoutGroup;
		spacing = group != null ? group.spacing : 0f;
		float offset = 0f;
		for (int i = 0; i < _content.childCount; i++) {
			float size = Dir == ScrollDir.Horizontal ? GetChildItemWidth(i) : GetChildItemHeight(i);
			// Horizontal items run right, so the content moves left; vertical items run down, so it moves up.
			_childrenPos.Add(Dir == ScrollDir.Horizontal ? -(offset + size / 2f) : offset + size / 2f);
			offset += size + spacing;
		}
	}
}

/*
 * Shows up to three level items as 3D models. A detached camera renders them into a temporary
 * RenderTexture, and a RawImage displays that texture. Awake installs the tagged children,
 * unparents the camera and sizes the texture to the RawImage rect. SetInfo then fills each slot
 * through SetItemInfo, which instantiates the prefab, moves it to the UIModel layer the camera
 * culls to, makes it spin, and blackens locked items. OnEnable and OnDisable switch the camera on
 * and off, and OnDestroy destroys the camera and returns the texture.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using hawk;

public class ShowLevelItem : IUIWidget
{
	private enum TAG_LIST
	{
		Camera = 0,
		RawImage = 1
	}

	private enum TAG_LEVEL_ITEM
	{
		LevelItem1 = 0,
		LevelItem2 = 1,
		LevelItem3 = 2
	}

	private const string TagModel = "Model";

	private const float ITEM_ROTATE_SPEED = 100f;

	private Transform cameraNode;

	private RenderTexture renderTexture;

	private Dictionary<int, Material> orgineMaterialDic = new Dictionary<int, Material>();

	private void Awake()
	{
		Install(typeof(TAG_LIST));
		Install(typeof(TAG_LEVEL_ITEM));
		cameraNode = GetChildComponent<Transform>(TAG_LIST.Camera.ToString());
		// Once detached, the camera no longer moves or is destroyed with this widget, so OnDestroy
		// has to destroy it explicitly.
		cameraNode.SetParent(null, worldPositionStays: true);
		cameraNode.localScale = Vector3.one;
		int width = (int)GetChildComponent<RawImage>(TAG_LIST.RawImage.ToString()).rectTransform.rect.width;
		Rect rect = GetChildComponent<RawImage>(TAG_LIST.RawImage.ToString()).rectTransform.rect;
		// The texture matches the RawImage rect in pixels and has a 16-bit depth buffer; for
		// example, a 400x300 rect gives a 400x300 texture.
		RenderTexture temporary = RenderTexture.GetTemporary(width, (int)rect.height, 16);
		// Released in OnDestroy.
		renderTexture = temporary;
		GetChildComponent<RawImage>(TAG_LIST.RawImage.ToString()).texture = temporary;
		Camera camera = cameraNode.GetComponent<Camera>();
		if (camera)
		{
			camera.targetTexture = temporary;
			// The camera sees only the UIModel layer, which SetItemInfo assigns to every spawned
			// item.
			camera.cullingMask = 1 << LayerMask.NameToLayer(ResourceDef.Layer_ENUM.UIModel.ToString());
		}
	}

	public void UpdateCameraPos(Vector3 pos)
	{
		cameraNode.transform.position = pos;
	}

	private void OnEnable()
	{
		Camera camera = cameraNode.GetComponent<Camera>();
		if (camera)
		{
			camera.enabled = true;
		}
	}

	private void OnDisable()
	{
		Camera camera = cameraNode.GetComponent<Camera>();
		// Renders one last frame into the texture before the camera is switched off, so the
		// RawImage keeps showing the current models.
		if (camera && camera.isActiveAndEnabled)
		{
			camera.Render();
			camera.enabled = false;
		}
	}

	public Transform GetLevelItem(int index)
	{
		// The index maps straight onto TAG_LEVEL_ITEM, so only 0 to 2 name a real slot.
		return GetChildComponent<Transform>(((TAG_LEVEL_ITEM)index).ToString());
	}

	public void SetInfo(LevelInfo info, Dictionary<int, bool> itemUnlocks)
	{
		// There are three fixed slots, and any slot at or beyond info.LevelItems.Count is hidden;
		// for example, two items show slots 0 and 1 and hide slot 2.
		for (int i = 0; i < 3; i++)
		{
			Transform slot = GetChildComponent<Transform>(((TAG_LEVEL_ITEM)i).ToString());
			if (i < info.LevelItems.Count)
			{
				GameConfigLevelItem item = info.LevelItems[i];
				// itemUnlocks must hold an entry for every item's typeId, or the indexer throws
				// KeyNotFoundException.
				bool isUnlock = itemUnlocks[item.typeId];
				Show(slot.gameObject, bVisible: true);
				SetItemInfo(slot, item, isUnlock);
			}
			else
			{
				Show(slot.gameObject, bVisible: false);
			}
		}
	}

	private void OnDestroy()
	{
		if (cameraNode)
		{
			Object.Destroy(cameraNode.gameObject);
		}
		RenderTexture.ReleaseTemporary(renderTexture);
	}

	public void SetItemInfo(Transform itemRoot, GameConfigLevelItem info, bool isUnlock)
	{
		if (!itemRoot || info == null)
		{
			return;
		}
		GameObject itemObj = GameUIUtil.setPrefebOnParent(info.prefab, itemRoot, ClearPrefabParam: true);
		if (itemObj)
		{
			GameUIUtil.SetTransformsLayer(itemObj.transform, ResourceDef.Layer_ENUM.UIModel.ToString());
			Transform child = GameUIUtil.GetChild(itemObj.transform, TagModel);
			if (child)
			{
				AutoMoveAndRotate autoMoveAndRotate = child.GetComponent<AutoMoveAndRotate>();
				if (!autoMoveAndRotate)
				{
					autoMoveAndRotate = child.gameObject.AddComponent<AutoMoveAndRotate>();
				}
				// A fresh Vector3andSpace replaces any earlier setting, so the model spins at 100
				// degrees per second about the up axis.
				autoMoveAndRotate.rotateDegreesPerSecond = new AutoMoveAndRotate.Vector3andSpace();
				autoMoveAndRotate.rotateDegreesPerSecond.value = Vector3.up * ITEM_ROTATE_SPEED;
			}
			if (!isUnlock)
			{
				List<MeshRenderer> renderers = GameUtil.GetComponentsInChildren<MeshRenderer>(itemObj.transform);
				renderers.ForEach(delegate(MeshRenderer r)
				{
					foreach (Material material in r.materials)
					{
						// isUnlock is false inside this branch, so every material of every mesh
						// renderer under the item goes to setMashRendererBlack with true.
						GameUIUtil.setMashRendererBlack(r.transform, !isUnlock, material);
					}
				});
			}
		}
	}
}

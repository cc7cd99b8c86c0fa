/*
 * Static Unity helpers for game UI and scene objects, keeping no state beyond the two format
 * constants and one tint colour. Dialogs, the loading spinner and the fade effect are loaded and
 * unloaded through the UISystem singleton by prefab path. Several routines walk a transform
 * hierarchy, some including inactive children, to swap materials or change colour, alpha, raycast
 * target, layer, tag or active state. Other routines resize backgrounds to fit text or content,
 * dump a RectTransform tree, find children by name, and recentre a transform on its renderers'
 * bounds. Prefabs come through PrefabPoolManager's cache, or from Resources with an asset-bundle
 * fallback; the async path runs a coroutine on UISystem and then feeds AddObjToParent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;

public class GameUIUtil
{
    /// <summary>
    /// Receives the loaded prefab, or the clone made from it. It can be given null, as
    /// setPrefebOnParentAsync does when the path is empty.
    /// </summary>
    public delegate void CBPrefabLoadDone(GameObject prefab);
    /// <summary>
    /// Newline and tab written by dumpRectTransform, one line per node and one tab per depth level.
    /// </summary>
    const string line_end = "\n";
    const string line_tab = "\t";
    /// <summary>
    /// 弹出警示说明框
    /// </summary>
    /// <param name="text"></param>
    /// <param name="btnLabel"></param>
    /// <param name="CBLoadDone"></param>
    public static void showDialog(string text, string btnLabel = "LB_YES", IUIWidget.CBLoadWidgetDone<UIYesNo> CBLoadDone = null)
    {
        // The null action makes this call bind to the single-button overload below, because a
        // delegate cannot fill the string rightLabel of the two-button overload.
        showDialog(text, btnLabel, null, CBLoadDone);
    }

    /// <summary>
    /// 弹出警示框（按钮带左右按钮）
    /// </summary>
    /// <param name="text"></param>
    /// <param name="leftLabel"></param>
    /// <param name="leftAction"></param>
    /// <param name="rightLabel"></param>
    /// <param name="rightAction"></param>
    /// <param name="prefab"></param>
    /// <param name="CBLoadDone"></param>
    public static void showDialog(string text, string leftLabel, System.Action leftAction, string rightLabel, System.Action rightAction, string prefab = "UI/UIYesNo", IUIWidget.CBLoadWidgetDone<UIYesNo> CBLoadDone = null)
    {
        // Each button handler runs its optional action first, then unloads the widget by the same
        // prefab path used to load it, and returns true. The load callback applies both button
        // labels before the caller's callback sees the dialog.
        MonoBehaviourSingleton<UISystem>.GetSingleton().BoxYesNo(text, null, (bFlag, args) =>
        {
            if (leftAction != null)
            {
                leftAction();
            }
            MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget(prefab, null, true);
            return true;
        }, (bFlag, args) =>
         {
             if (rightAction != null)
             {
                 rightAction();
             }
             MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget(prefab, null, true);
             return true;
         }, prefab, (dialog) => {
             (dialog as UIYesNo).setBtnLabel(leftLabel, rightLabel);
             if (CBLoadDone != null)
             {
                 CBLoadDone(dialog as UIYesNo);
             }
         });
    }

    /// <summary>
    /// 弹出警示框
    /// </summary>
    /// <param name="text"></param>
    /// <param name="action"></param>
    /// <param name="btnLabel"></param>
    /// <param name="CBLoadDone"></param>
    public static void showDialog(string text, string btnLabel, System.Action action, IUIWidget.CBLoadWidgetDone<UIYesNo> CBLoadDone = null)
    {
        // Single-button variant: it always uses the "UI/UIYES" prefab, passes no second handler,
        // and gives setBtnLabel a null right label.
        MonoBehaviourSingleton<UISystem>.GetSingleton().BoxYesNo(text,null, (bFlag, args) =>
        {
            if (action != null)
            {
                action();
            }
            MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget("UI/UIYES", null, true);
            return true;
        }, null, "UI/UIYES", (dialog) => {
            (dialog as UIYesNo).setBtnLabel(btnLabel, null);
            if (CBLoadDone != null)
            {
                CBLoadDone(dialog as UIYesNo);
            }
        });
    }

    //显示转菊花
    public static void ShowLoadingHint(bool isAutoClose = true)
    {
        // Loaded under the fixed path "UI/UI_LoadingHint", the same path CloseLoadingHint unloads,
        // so the two calls must stay paired on that string.
        IUIWidget loading = MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<IUIWidget>("UI/UI_LoadingHint", string.Empty,false);
        if (isAutoClose)
        {
            // Invoke calls the widget method named "CloseSelf" by name after 3 seconds, so that
            // method must exist on the loaded widget.
            loading.Invoke("CloseSelf", 3);
        }
    }

    //关转菊花
    public static void CloseLoadingHint()
    {
        MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget("UI/UI_LoadingHint", null, true, false);
    }

    //设置模糊
    public static void setImagesBlur(Transform tf, bool enableGray, float grayScale = 0.2f)
    {
        if (tf)
        {
            // The true argument takes in inactive children too, and GetComponentsInChildren
            // includes the component on tf itself.
            Image[] tfImages = tf.gameObject.GetComponentsInChildren<Image>(true);
            foreach (Image img in tfImages)
            {
                setImageBlur(img, enableGray, grayScale);
            }
            RawImage[] tfimgs = tf.gameObject.GetComponentsInChildren<RawImage>(true);
            foreach (RawImage img in tfimgs)
            {
                setImageBlur(img, enableGray, grayScale);
            }
        }
    }

    /// <summary>
    /// Takes a Component so that one routine serves both Image and RawImage; other component types
    /// pass through unchanged.
    /// </summary>
    public static void setImageBlur(Component img, bool enableGray, float grayScale = 0.2f)
    {
        if (img)
        {
            if (enableGray)
            {
                // All blurred images get the material the pool cache returns for
                // "Materials/UIBlur".
                Material mt = PrefabPoolManager.getInstance().getMaterialCache("Materials/UIBlur");
                if (img is Image)
                {
                    (img as Image).material = mt;
               }
                if (img is RawImage)
                {
                    (img as RawImage).material = mt;
                }
            }
            else
            {
                // Setting the material to null makes the graphic fall back to its default UI
                // material, which undoes the blur.
                if (img is Image)
                {
                    (img as Image).material = null;
                }
                if (img is RawImage)
                {
                    (img as RawImage).material = null;
                }
            }
        }
    }
    //设置颜色
    static Color pink = new Color(255.0f / 255.0f, 143.0f / 255.0f, 143.0f / 255.0f);
    public static void setImagesColor(Transform tf, Color color)
    {
        // MaskableGraphic covers Image, RawImage and Text, inactive ones included. Each keeps its
        // own alpha and takes only the RGB of the given colour.
        MaskableGraphic[] tfImages = tf.gameObject.GetComponentsInChildren<MaskableGraphic>(true);
        for (int i = 0; i < tfImages.Count(); i++) {
            MaskableGraphic img = tfImages[i];
                float alpha = img.color.a;
            img.color = new Color(color.r, color.g, color.b, alpha);
        }
        // Mesh renderers in the same hierarchy are tinted on every material slot, keeping an alpha
        // value and replacing the RGB.
        MeshRenderer[] tfmash = tf.gameObject.GetComponentsInChildren<MeshRenderer>(true);
        for (int i = 0; i < tfmash.Count(); i++)
        {
            MeshRenderer mash = tfmash[i];
            if (mash.materials.Count() > 0)
            {
                for (int j = 0; j < mash.materials.Count(); j++)
                {
                    Material mash_material = mash.materials[j];
                    float alpha = mash.material.color.a;
                    mash_material.color = new Color(color.r, color.g, color.b, alpha);
                }
            }
            
        }
    }

    public static void setImagesGray(Transform tf, bool enableGray, float grayScale = 0.2f)
    {
        if (tf)
        {
            // Only Image components are greyed here, unlike setImagesBlur, which also handles
            // RawImage.
            Image[] tfImages = tf.gameObject.GetComponentsInChildren<Image>(true);
            foreach (Image img in tfImages)
            {
                setImageGray(img, enableGray, grayScale);
            }
        }
    }

    public static void setImageGray(Image img, bool enableGray, float grayScale = 0.2f)
    {
        if (img)
        {
            if (enableGray)
            {
                // The "_grayScale" value is written into the material the cache returns before the
                // material is assigned to the image.
                Material mt = PrefabPoolManager.getInstance().getMaterialCache("Materials/UIGray");
                mt.SetFloat("_grayScale", grayScale);
                img.material = mt;
            }
            else
            {
                img.material = null;
            }
        }
    }

    /// <summary>
    /// Clones the renderer's current material, switches the clone to the built-in legacy diffuse
    /// shader and tints its "_Color" with the parsed hex colour. It assigns the clone to the
    /// renderer and returns it. It returns null when parent or its MeshRenderer is missing.
    /// </summary>
    public static Material getMashRendererColorHSV(Transform parent)
    {
        if (parent)
        {
            MeshRenderer mesh = parent.GetComponent<MeshRenderer>();
            if (mesh)
            {
  
                Shader shader = Shader.Find("Legacy Shaders/Diffuse");
                Material mal = GameObject.Instantiate(mesh.material);
                mal.shader = shader;
                Color ph_color;
                ColorUtility.TryParseHtmlString("#8B8B9AFF", out ph_color);
                mal.SetColor("_Color", ph_color);
                mesh.material = mal;
                return mal;
            }
        }
        return null;
    }

    /// <summary>
    /// When enabled, it changes orgMaterial itself without cloning it: the shader becomes
    /// "Custom/Gray", "_Saturation" is set to 1 and "_Color" to black, and the material is returned
    /// without being assigned to the renderer. When disabled, it puts orgMaterial back on the
    /// renderer and returns null.
    /// </summary>
    public static Material setMashRendererBlack(Transform parent, bool enableBlack, Material orgMaterial)
    {
        if (parent && orgMaterial)
        {
            MeshRenderer mesh = parent.GetComponent<MeshRenderer>();
            if (mesh)
            {
                if (enableBlack)
                {
                    Shader shader = Shader.Find("Custom/Gray");
                    Material mal = orgMaterial;
                    mal.shader = shader;
                    mal.SetFloat("_Saturation", 1);
                    mal.SetColor("_Color", Color.black);
                    return mal;
                }
                else
                {
                    mesh.material = orgMaterial;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// When enabled, it clones orgMaterial, sets the clone's "_Saturation" to 0 on the
    /// "Custom/Gray" shader, and puts the clone on the renderer. Callers should keep orgMaterial,
    /// because passing false later restores it and returns null.
    /// </summary>
    public static Material setMashRendererGray(Transform parent, bool enableGray, Material orgMaterial)
    {
        if (parent && orgMaterial)
        {
            MeshRenderer mesh = parent.GetComponent<MeshRenderer>();
            if (mesh)
            {
                if (enableGray)
                {
                    Shader shader = Shader.Find("Custom/Gray");
                    Material mal = GameObject.Instantiate(orgMaterial);
                    mal.shader = shader;
                    mal.SetFloat("_Saturation", 0);
                    mesh.material = mal;
                    return mal;
                }
                else
                {
                    mesh.material = orgMaterial;
                }
            }            
        }
        return null;
    }

    public static void setMashRendererOutline(Transform parent, bool enableOutline, Material orgMaterial)
    {
        if (parent)
        {

        }
    }

    public static void setImagesRaycastTarget(Transform tf, bool enable)
    {
        // Inactive children are included, so hidden images also change whether they block clicks.
        Image[] tfImages = tf.gameObject.GetComponentsInChildren<Image>(true);
        foreach (Image img in tfImages)
        {
            setImageRaycastTarget(img, enable);
        }
    }

    public static void setImageRaycastTarget(Image img, bool enable)
    {
        img.raycastTarget = enable;
    }

    public static void setImageAlpha(Image img, float a)
    {
        Color color = img.color;
        color.a = a;
        img.color = color;
    }

    public static void setImagesAlpha(Transform tf, float a)
    {
        // Unlike the other helpers, this lookup skips inactive children. The root's own Image may
        // then appear twice in the list, which does no harm because it gets the same alpha both
        // times.
        List<Image> images = tf.GetComponentsInChildren<Image>().ToList();
        if(tf.GetComponent<Image>())
        {
            images.Add(tf.GetComponent<Image>());
        }
        foreach (Image img in images)
        {
            setImageAlpha(img, a);
        }
    }

    //根据Text的行间距、字体大小、实际高度得出实际行数
    public static int GetLineCount(Text text)
    {
        // One line is taken as font size plus line spacing. With fontSize 20 and lineSpacing 1 a
        // line is 21, so a preferred height of 65 gives 65 / 21 = 3.09, truncated to 3.
        float lineHeight = text.fontSize + text.lineSpacing;
        float preferHeight = 0;
        // Dynamic fonts report a preferredHeight for the laid-out text; for other fonts the
        // flexibleHeight layout value is used instead.
        if(text.font.dynamic)
            preferHeight = text.preferredHeight;
        else
            preferHeight = text.flexibleHeight;
        return (int)(preferHeight / lineHeight);
    }
   

    public static Texture getTexture(string path)
    {
        // Everything from the first dot onward is removed, so "UI/bg.png" becomes "UI/bg", the
        // extension-free form that Resources and bundle lookups take.
        if (path.Contains("."))
        {
            path = path.Substring(0, path.IndexOf('.'));
        }
        // Loads through the generic getPrefeb as Texture2D, which tries Resources first and then
        // an asset bundle. A null result is logged, and null is returned to the caller.
        Texture texture = getPrefeb<Texture2D>(path);
        if (texture == null)
        {
            GameObject img = getPrefeb(path);
            if (img == null)
            {
                Debug.Log("Image file not found : " + path);
            }           
        }
        if (texture == null)
        {
            Debug.Log("Image file not found : " + path);
        }
        return texture;
    }


    /// <summary>
    /// 根据文本内容调整BG的长度(用于自动适应气泡大小)
    /// </summary>
    /// <param name="chatText">Text</param>
    /// <param name="BgRect">BgRect</param>
    /// <param name="offX">每行增加宽度</param>
    /// <param name="offY">高度增量</param>
    public static void autoFitChatBg(Text chatText, RectTransform BgRect, float offX = 0, float offY = 0, float extraW = 0, float extraH = 0)
    {
        
        // Nothing is resized when either argument is null or the font is not dynamic, since
        // preferred sizes are only read for dynamic fonts.
        if (chatText == null || BgRect == null)
        {
            return;
        }
        if (!chatText.font.dynamic)
        {
            return;
        }
        //fit height
        float height = BgRect.rect.height;
        float width = BgRect.rect.width;
        // Height grows only when offY is positive and the text's preferred height reaches the
        // background height minus offY; otherwise the current height is kept.
        if (chatText.preferredHeight >= BgRect.rect.height - offY)
        {
            if (offY > 0)
            {
                height = chatText.preferredHeight + offY;
            }
        }
        // Width is always refitted to the text's preferred width plus offX, whether the text has
        // grown or shrunk.
        width = chatText.preferredWidth + offX;
        BgRect.sizeDelta = new Vector2(width + extraW, height + extraH);
        // When the fitted width is wider than the text's own rect plus offX, the background is
        // clamped to that width and the text is top-left aligned so it wraps. Example:
        // preferredWidth 300, offX 20, extraW 10 gives 330; a text rect of 250 makes the limit
        // 270, so the width becomes 270.
        if(BgRect.sizeDelta.x > chatText.GetComponent<RectTransform>().sizeDelta.x + offX)
        {
            chatText.alignment = TextAnchor.UpperLeft;

            BgRect.sizeDelta = new Vector2(chatText.GetComponent<RectTransform>().sizeDelta.x + offX, BgRect.sizeDelta.y);
        }
    }

    /// <summary>
    /// 根据文本内容调整BG的长度
    /// </summary>
    /// <param name="text"></param>
    /// <param name="BgRect"></param>
    /// <param name="offX">每行增加宽度</param>
    /// <param name="offY">高度增量</param>
    public static void autoFitTextBg(Text text, RectTransform BgRect, float offX = 0, float offY = 0, float extraW = 0, float extraH = 0)
    {
        if (text == null || BgRect == null)
        {
            return;
        }
        if (!text.font.dynamic)
        {
            return;
        }
        //fit height
        float height = BgRect.rect.height;
        float width = BgRect.rect.width;
        // Height and width each grow only when their offset is positive and the text reaches the
        // current size minus that offset. extraW and extraH are added on every call, even when
        // nothing was refitted.
        if (text.preferredHeight >= BgRect.rect.height - offY)
        {
            if (offY > 0)
            {
                height = text.preferredHeight + offY;
            }
        }
        if (text.preferredWidth >= BgRect.rect.width - offX)
        {
            if (offX > 0)
            {
                width = text.preferredWidth + offX;
            }
        }
        BgRect.sizeDelta = new Vector2(width + extraW, height + extraH);
    }

    public static void autoFixListBg(RectTransform content, RectTransform BgRect, float offX = 0, float offY = 0, float extraW = 0, float extraH = 0, float maxW = 0, float maxH = 0)
    {
        if (content == null || BgRect == null)
        {
            return;
        }
        float height = BgRect.rect.height;
        float width = BgRect.rect.width;
        // Same rule as autoFitTextBg, but it measures the content RectTransform's rect instead of
        // a text's preferred size.
        if (content.rect.height >= BgRect.rect.height - offY)
        {
            if (offY > 0)
            {
                height = content.rect.height + offY;
            }
        }
        if (content.rect.width >= BgRect.rect.width - offX)
        {
            if (offX > 0)
            {
                width = content.rect.width + offX;
            }
        }
        // The caps apply only when positive and are applied before the extras. Example: width 450,
        // maxW 400 and extraW 10 end at 410.
        if (maxW > 0)
        {
            width = width > maxW ? maxW : width;
        }
        if(maxH > 0)
        {
            height = height > maxH ? maxH : height;
        }
        BgRect.sizeDelta = new Vector2(width + extraW, height + extraH);
    }

    static public GameObject ReplaceObjToParent(GameObject obj, Transform parent)
    {
        if (obj && parent)
        {
            // The clone is made under parent.parent, so it becomes a sibling of the object it
            // replaces. It copies that object's local position, scale, rotation and name, and then
            // the replaced object is destroyed.
            GameObject newTarget = GameObject.Instantiate(obj, parent.parent);
            if (newTarget)
            {
                newTarget.transform.localPosition = parent.localPosition;
                newTarget.transform.localScale = parent.localScale;
                newTarget.transform.localRotation = parent.localRotation;
                newTarget.name = parent.gameObject.name;
                GameObject.Destroy(parent.gameObject);
                return newTarget;
            }
        }
        return null;
    }

    static public GameObject AddObjToParent(GameObject obj, Transform parent, bool ClearPrefabParam = true)
    {
        if (obj)
        {
            // Returns null when obj is null. A clone of an inactive prefab is switched on, so
            // callers always get an active instance.
            GameObject newTarget = GameObject.Instantiate(obj, parent);
            if (newTarget)
            {
                if (!obj.activeSelf)
                {
                    newTarget.gameObject.SetActive(true);
                }
                // ClearPrefabParam resets the clone's local position and scale so it sits at the
                // parent's origin, instead of keeping the offsets stored in the prefab.
                if (ClearPrefabParam)
                {
                    newTarget.transform.localPosition = Vector3.zero;
                    newTarget.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    newTarget.transform.localScale = Vector3.one;
                }
                return newTarget;
            }
        }
        return null;
    }

    public static GameObject getPrefeb(string path = "",bool UsePool = false)
    {
        GameObject prefab = null;
        // The pool cache is read first only while the IGlobalPlugin is available. Otherwise, or on
        // a cache miss, the path is added to the cache and then read back.
        if (ScriptableSingleton<GameEngine>.GetSingleton().QueryPlugin<IGlobalPlugin>())
        {
            prefab = PrefabPoolManager.getInstance().getPrefabCache(path);
        }
        if (prefab == null)
        {
            PrefabPoolManager.getInstance().AddPrefabCache(path, UsePool);
            prefab = PrefabPoolManager.getInstance().getPrefabCache(path);
        }
        return prefab;
    }

    public static T getPrefeb<T>(string path = "") where T : UnityEngine.Object
    {
        // Resources is tried first. On a miss, the first path segment, lower-cased, names the
        // bundle and the last segment names the asset. Example: "Icon/Coins/gold" becomes bundle
        // "ui" (the "icon" bundle is mapped to "ui") and asset "gold".
        if(path == string.Empty)
        {
            return null;
        }
        T prefab = Resources.Load<T>(path);
        if(prefab == null)
        {
            string[] tag = path.Split('/');
            string bundleName = tag[0].ToLower();
            string bundlePath = tag[tag.Length - 1];
            // A path ending in '/' leaves an empty asset name, so null is returned without asking
            // the bundle manager.
            if(bundlePath == string.Empty)
            {
                return null;
            }
            if(bundleName.Equals("icon"))
            {
                bundleName = "ui";
            }
            // Component types cannot be loaded directly from a bundle here, so the GameObject is
            // loaded and the component is taken from it. A missing asset yields null through the
            // ?. operator.
            if (typeof(T).IsSubclassOf(typeof(Component)))
            {
                prefab = renrivel.NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>(bundleName, bundlePath)?.GetComponent<T>();
            }
            else
            {
                prefab = renrivel.NBAssetBundleManager.GetSingleton().LoadAsset<T>(bundleName, bundlePath);
            }
        }
        return prefab;
    }

    /// <summary>
    /// Splits the path into bundle and asset name by the same rules as getPrefeb&lt;T&gt;, and
    /// returns the bundle manager's async load handle. It returns null for an empty asset name.
    /// </summary>
    public static renrivel.NBLoadAssetFromAssetBundle getPrefebAsync(string path = "")
    {
        string[] tag = path.Split('/');
        string bundleName = tag[0].ToLower();
        string bundlePath = tag[tag.Length - 1];
        if (bundlePath == string.Empty)
        {
            return null;
        }
        if (bundleName.Equals("icon"))
        {
            bundleName = "ui";
        }
        return renrivel.NBAssetBundleManager.GetSingleton().LoadAssetAsync(bundleName, bundlePath);
    }


    public static void LoadPrefabAsync(string path, CBPrefabLoadDone prefabDone)
    {
        // A cache hit calls prefabDone right away, before this method returns. A miss defers the
        // callback to a coroutine hosted on the UISystem singleton.
        if (ScriptableSingleton<GameEngine>.GetSingleton().QueryPlugin<IGlobalPlugin>())
        {
            var prefab = PrefabPoolManager.getInstance().getPrefabCache(path);
            if (prefab != null)
            {
                if (prefabDone != null)
                    prefabDone(prefab);
                return;
            }
        }
        MonoBehaviourSingleton<UISystem>.GetSingleton().StartCoroutine(WaitGetPrefebAsync(path, prefabDone));
    }


    private static IEnumerator WaitGetPrefebAsync(string path, CBPrefabLoadDone prefabDone = null)
    {
        // Waits for the pool to finish loading, then reads the prefab from the cache. prefabDone
        // runs only when a prefab was found, so on failure the callback never fires.
        yield return PrefabPoolManager.getInstance().GetPrefabAsync(path, null);
        var itemPrefab = PrefabPoolManager.getInstance().getPrefabCache(path);
        if (itemPrefab && prefabDone != null)
        {
            prefabDone(itemPrefab);
        }
    }

    static public GameObject setPrefebOnParent(string path, Transform parent, bool ClearPrefabParam = true)
    {
        // Synchronous counterpart of setPrefebOnParentAsync. It returns null for a missing parent
        // or an empty or null path, and otherwise returns the attached clone, or null if the
        // prefab could not be loaded.
        if (parent == null || path == string.Empty || path == null)
        {
            return null;
        }
        GameObject prefab = getPrefeb(path);
        return AddObjToParent(prefab, parent, ClearPrefabParam);        
    }

    //异步加载预制件到指定父物体
    static public void setPrefebOnParentAsync(string path, Transform parent, bool ClearPrefabParam = true, CBPrefabLoadDone CBLoadDone = null)
    {
        // An empty or null path still completes the caller's callback, with null, so callers
        // waiting on it are not left hanging.
        if (path == string.Empty || path == null)
        {
            if (CBLoadDone != null)
            {
                CBLoadDone(null);
            }
            return;
        }
        LoadPrefabAsync(path, prefab =>
        {
            // Runs when the prefab is ready; the clone, not the prefab, is what reaches the
            // caller's callback.
            GameObject targetObj = AddObjToParent(prefab, parent, ClearPrefabParam);
            if (CBLoadDone != null)
            {
                CBLoadDone(targetObj);
            }
        });
    }

    static public void setCurrencyIcon(int typeId, Transform parent, bool isSmall = true)
    {
        if(parent == null)
        {
            return;
        }
        // The parent is checked before loading starts; once loaded, the icon is attached with its
        // local transform reset.
        getCurrencyIcon(typeId, isSmall, prefab =>
        {
            AddObjToParent(prefab, parent);
        });
    }

    static public void getCurrencyIcon(int typeId, bool isSmall = true, CBPrefabLoadDone CB_LoadDone = null)
    {
        string path = string.Empty;
        // isSmall picks the small or big icon path from the currency config. With no config for
        // typeId, the path stays empty.
        var config = MonoBehaviourSingleton<GameConfig>.GetSingleton().getCurrency(typeId);
        if (config != null)
        {
            if(isSmall)
            {
                path = config.smallIcon;
            }
            else
            {
                path = config.bigIcon;
            }
        }

        LoadPrefabAsync(path, (prefab) =>
        {
            if (CB_LoadDone != null)
            {
                CB_LoadDone(prefab);
            }
        });
    }

    static public void dumpUIRectTransformEntry(Transform obj,ref string content,int maxDeep)
    {
        if (obj != null)
        {
            dumpRectTransform(obj, ref content, 0, maxDeep);
        }
    }
    
    /// <summary>
    /// Appends one line per node: a newline, one tab per depth level, then the name, the rect and
    /// the world position. Nodes without a RectTransform are skipped along with their whole
    /// subtree.
    /// </summary>
    static public void dumpRectTransform(Transform obj, ref string text, int deep, int maxDeep)
    {
        if (obj != null)
        {
            RectTransform rt = obj.GetComponent<RectTransform>();
            if (rt != null)
            {
                text += line_end;
                int addTab = 0;
                // The post-increment runs the loop exactly deep times, so deep 2 writes two tabs.
                while (addTab++ < deep)
                {
                    text += line_tab;
                }
                text += obj.name;
                text += " ";
                text += rt.rect.ToString();
                text += rt.position.ToString();

                //child
                if ((++deep) < maxDeep)
                {
                    foreach (Transform tf in obj.transform)
                    {
                        dumpRectTransform(tf, ref text, deep, maxDeep);
                    }
                }
            }
        }
    }

    static public void DestoryAllChildren(Transform obj,bool isImmediate = false)
    {
        if(obj == null)
        {
            return;
        }
        if(isImmediate)
        {
            // DestroyImmediate detaches the child at once, so index 0 always points at the next
            // remaining child, and the loop ends when none are left.
            while (obj.childCount > 0)
            {
                GameObject.DestroyImmediate(obj.GetChild(0).gameObject);
            }
        }
        else
        { 
            // Destroy is deferred until the end of the frame, so childCount and the indices stay
            // fixed during this loop and every child gets marked.
            for(int i = 0; i < obj.childCount; i ++)
            {
                GameObject.Destroy(obj.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// 设置child包括子child下所有物体active状态
    /// </summary>
    /// <param name="root"></param>
    /// <param name="isActive"></param>
    public static void SetChildActive(Transform root, bool isActive)
    {
        // Recursive: every descendant gets the state, but root itself is left unchanged.
        foreach (Transform childTransform in root)
        {
            childTransform.gameObject.SetActive(isActive);
            if(childTransform.childCount > 0)
            {
                SetChildActive(childTransform, isActive);
            }
        }
    }

    /// <summary >
    /// 递归遍历子物体，返回符合要求的子物体
    /// </ summary >
    /// < param name="parent" > 父物体</ param >
    /// < param name="name" > 子物体的名字 </ param >
    /// < returns ></ returns >
    public static Transform GetChild(Transform parent, string name)
    {
        // An empty or null name returns null without searching.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        Transform item = null;
        // Depth-first search: each child's name is checked, then its whole subtree is searched
        // before the next sibling. The first match in that order wins, and null means no match
        // anywhere.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                item = child;
                break;
            }
            else
            {
               item = GetChild(child, name);
                if (item)
                {
                    break;
                }
            }
        }
        return item;
    }

    public static Vector3 GetCenter(Transform parent,Renderer[] renders)
    {
        if(parent == null)
        {
            return Vector3.zero;
        }
        // With zero or one renderer nothing is moved, and the parent's current position is
        // returned.
        if (renders != null && renders.Count() > 1)
        {
            List<Transform> tran_parents = new List<Transform>();
            for (int i = 0; i < renders.Count(); i++)
            {
                // Each renderer's original parent is saved in the same index order so it can be
                // restored later. Reparenting with true keeps world positions.
                tran_parents.Add(renders[i].transform.parent);
                renders[i].transform.SetParent(parent, true);
            }
            Vector3 po = parent.position;
            Quaternion ro = parent.rotation;
            Vector3 sc = parent.localScale;

            // With the parent temporarily at origin, unrotated and unscaled, world-space bounds
            // read the same as bounds in the parent's frame.
            parent.position = Vector3.zero;
            parent.rotation = Quaternion.Euler(Vector3.zero);
            parent.localScale = Vector3.one;
            Vector3 center = Vector3.zero;
            foreach(var render in renders)
            {
                center += render.bounds.center;
            }
            center /= renders.Count();
            // Starting from the mean of the renderer centres, Encapsulate grows the box over every
            // renderer's bounds, giving their combined box.
            Bounds bound = new Bounds(center, Vector3.zero);
            foreach (var render in renders)
            {
                bound.Encapsulate(render.bounds);
            }
            parent.position = po;
            parent.rotation = ro;
            parent.localScale = sc;
            // After the parent's transform is restored, every direct child of parent is shifted by
            // the box centre before the renderers return to their original parents.
            foreach (Transform child in parent)
            {
                child.position -= bound.center;
            }
            for (int i = 0; i < renders.Count(); i++)
            {
                renders[i].transform.SetParent(tran_parents[i], true);
            }
            parent.transform.position = bound.center + parent.position;
        }
        return parent.transform.position;
    }

    public static Color GetColor(int current,int total)
    {
        Color curColor = Color.white;
        // Below the total gives pink, above gives green, and equal gives white. Example: current 3
        // of total 5 is pink.
        if (current < total)
        {
            curColor = pink;
        }
        else if (current > total)
        {
            curColor = Color.green;
        }
        return curColor;
    }

    public static void SetTransformLayer(Transform tf, string layerTitle)
    {
        // LayerMask.NameToLayer returns -1 for a layer name not defined in the project, and that
        // value is passed on as it is.
        int nCanCastLayer = LayerMask.NameToLayer(layerTitle);
        SetTransformLayer(tf, nCanCastLayer);
    }

    public static void SetTransformLayer(Transform tf, int nLayer)
    {
        List<Transform> listItem = GameUtil.GetComponentsInChildren<Transform>(tf);
        foreach (var item in listItem)
        {
            item.gameObject.layer = nLayer;
        }
    }

    public static void SetTransformsLayer(Transform parent, string layerTitle)
    {
        int nCanCastLayer = LayerMask.NameToLayer(layerTitle);
        SetTransformsLayer(parent, nCanCastLayer);
    }

    public static void SetTransformsLayer(Transform parent, int nLayer)
    {
        // The parent's own layer is set explicitly, in addition to the list GameUtil returns.
        parent.gameObject.layer = nLayer;
        List<Transform> listItem = GameUtil.GetComponentsInChildren<Transform>(parent);
        for (var i = 0; i < listItem.Count; ++i)
        {
            listItem[i].gameObject.layer = nLayer;
        }           
    }

    public static void SetTransformTag(Transform tf, string tag)
    {
        List<Transform> listItem = GameUtil.GetComponentsInChildren<Transform>(tf);
        foreach (var item in listItem)
        {
            // Items that have children are also handed back to this method recursively, which tags
            // their subtrees again.
            item.gameObject.tag = tag;
            if(item.childCount > 0)
            {
                SetTransformTag(item, tag);
            }
        }
    }

    public static List<RaycastResult> GetGuiRaycastObjects(Transform parent)
    {
        // For getting GuiRaycast
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        // The EventSystem must sit on parent itself; without one an empty list comes back. The
        // raycast uses the current mouse position for both press and pointer position.
        EventSystem eventSystem = parent.GetComponent<EventSystem>();
        if(eventSystem)
        {
            PointerEventData pData = new PointerEventData(eventSystem);
            pData.pressPosition = Input.mousePosition;
            pData.position = Input.mousePosition;
            // The GraphicRaycaster on the same object fills raycastResults with the UI graphics
            // under the pointer.
            parent.GetComponent<GraphicRaycaster>().Raycast(pData, raycastResults);
        }
        return raycastResults;
    }

    public static void ExcuteActionWithFadeMask(System.Action ActionInFading = null, UIActionWithFade.FADE_TYPE fadeInType = UIActionWithFade.FADE_TYPE.BlackIn, UIActionWithFade.FADE_TYPE fadeOutType = UIActionWithFade.FADE_TYPE.BlackOut, float fadeInTime = 0.5f, float fadeOutTime = 0.5f)
    {
        // The widget name adds the current millisecond count to the path, so calls made at
        // different milliseconds load under different names.
        UIActionWithFade actionWithFade = MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIActionWithFade>("UI/UI_FadeEffect", "UI/UI_FadeEffect" + GameUtil.currentMilliseconds(), false);
        // The fade plays only if the widget loaded and AppMain.initFinish is set. Otherwise the
        // action runs at once with no fade, so the action always gets a chance to run.
        if (actionWithFade && AppMain.initFinish)
        {
            actionWithFade.PlayAnim(ActionInFading, fadeInType, fadeOutType, fadeInTime, fadeOutTime);
        }
        else if (ActionInFading != null)
        {
            ActionInFading();
        }
    }
}

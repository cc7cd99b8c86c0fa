// Stand-in for Mosframe's DynamicScrollView (Mosframe): when totalItemCount changes it clones its item prototype once per item under the ScrollRect's content and tells each item its index (no pooling or scrolling, since nothing is laid out).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Mosframe
{
    public interface IDynamicScrollViewItem
    {
        void onUpdateItem(int index);
    }

    public abstract class DynamicScrollView : MonoBehaviour
    {
        public int totalItemCount = 99;
        public RectTransform itemPrototype;
        private readonly List<GameObject> items = new List<GameObject>();
        private int builtCount = -1;

        private void Update()
        {
            if (builtCount != totalItemCount) refresh();
        }

        public void refresh()
        {
            builtCount = totalItemCount;
            foreach (GameObject old in items) Destroy(old);
            items.Clear();
            ScrollRect scroll = GetComponent<ScrollRect>();
            if (itemPrototype == null || scroll == null || scroll.content == null) return;
            itemPrototype.gameObject.SetActive(false);
            for (int i = 0; i < totalItemCount; i++)
            {
                GameObject item = Instantiate(itemPrototype.gameObject, scroll.content, false);
                item.name = itemPrototype.name + i;
                item.SetActive(true);
                items.Add(item);
                foreach (IDynamicScrollViewItem c in item.GetComponents<IDynamicScrollViewItem>()) c.onUpdateItem(i);
            }
        }
    }

    public class DynamicHScrollView : DynamicScrollView { }

    public class DynamicVScrollView : DynamicScrollView { }
}

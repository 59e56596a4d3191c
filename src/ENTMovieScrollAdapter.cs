/*
 * Feeds ENTVideoAlbumDtoBean entries to a MisaFen.UI scroller. For each index it picks one of
 * three layouts: the recent marker, an IP header, or a normal album cell. The methods that choose
 * the prefab, the item type and the size all check isRecent before isIP, so an entry gets a
 * matching layout from all three.
 */
using MisaFen.UI;
using UnityEngine;

public class ENTMovieScrollAdapter : ENTBaseAdater<ENTVideoAlbumDtoBean>
{
    public ENTMovieScrollAdapter(MisaFen.UI.Scroller scroller)
        : base(scroller)
    {

    }

    override public void onBindItem(ScrollItem item, int index)
    {
        ENTVideoAlbumDtoBean cell = _data[index];
        item.initData(cell);
    }

    override public ScrollItem getItem(Transform parent, int index)
    {
        var recent = _data[index].isRecent;
        var isIP = _data[index].isIP;
        if (recent)
        {
            var prefab = (GameObject)Resources.Load("Prefabs/ENTRecentItem");
            return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
        } else if (isIP) {
            var prefab = (GameObject)Resources.Load("Prefabs/ENTCommonHead");
            return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
        }else{
            var prefab = (GameObject)Resources.Load("Prefabs/ENTCommonItem");
            return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
        }
    }

    public override ScrollItem.ItemType getItemType(int index)
    {
        var isIP = _data[index].isIP;
        var recent = _data[index].isRecent;
        if(recent){
            return ScrollItem.ItemType.Header1;
        }
        else if(isIP) {
            return ScrollItem.ItemType.Header;
        } else {
            return ScrollItem.ItemType.Item;
        }
    }

    public override Vector2 getItemSize(int index)
    {
        var isIP = _data[index].isIP;
        var recent = _data[index].isRecent;
        if (recent)
        {
            return new Vector2(30, 218);
        } else if (isIP) {
            float height = 485f ;
            float width = 360f;
            return new Vector2(width, height);
        }else{
            var rectTransform = mScroller.GetComponent<RectTransform>();
            // A normal cell takes half the scroller's height after padding and margins, so two
            // rows fit. Its width keeps 16:9 against the height minus 20. For example, a height of
            // 500 with padding 20 and no margins gives a height of 240 and a width of 391.1.
            float itemHeight = (rectTransform.rect.height - mScroller.itemPadding - mScroller.topMargin - mScroller.bottomMargin) / 2;
            float itemWidth = (float)((itemHeight - 20.0) * 16 / 9);
            return new Vector2(itemWidth, itemHeight);
        }

    }
}

/*
 * Supplies a MisaFen.UI scroller with toy cells. Each ENTToyBean in the adapter's data is bound to
 * a ScrollItem. The bean's last flag chooses between two prefabs, two item types and two sizes, so
 * an entry marked last is shown as a narrower end cell.
 */
using MisaFen.UI;
using UnityEngine;

public class ENTBuyToyAdapter:ENTBaseAdater<ENTToyBean>
{
	public ENTBuyToyAdapter(MisaFen.UI.Scroller scroller)
		: base(scroller){
		
	}
	
	override public void onBindItem(ScrollItem item, int index){
		ENTToyBean cell = _data[index];
		item.initData(cell);
	}

	override public ScrollItem getItem(Transform parent, int index){
		var last = _data[index].last;
		if(last){
			var prefab = (GameObject)Resources.Load("Prefabs/ENTToyLastItem");
			return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
		}else{
		var prefab = (GameObject)Resources.Load("Prefabs/ENTToyBuyItem");
		return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
		}
	}

	public override ScrollItem.ItemType getItemType(int index)
	{
		var last = _data[index].last;
		if(last){
			return ScrollItem.ItemType.Header;
		}else{
			return ScrollItem.ItemType.Item;
		}
	}

	public override Vector2 getItemSize(int index)
	{
		var last = _data[index].last;
		if (last)
		{
			// A last cell is 122 wide against 324 for an ordinary toy cell, and both are 522 high.
			return new Vector2(122, 522);
		}
		else
		{
			return new Vector2(324,522);
		}

	}

}

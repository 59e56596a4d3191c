/*
 * Binds ENTToyProductBean entries to a MisaFen.UI scroller. Every cell comes from one list-item
 * prefab at a fixed 150 by 125 size, and the item type is left to the base adapter.
 */
using MisaFen.UI;
using UnityEngine;

public class ENTToyScrollAdapter:ENTBaseAdater<ENTToyProductBean>
{
	public ENTToyScrollAdapter(MisaFen.UI.Scroller scroller)
		: base(scroller){
		
	}
	
	override public void onBindItem(ScrollItem item, int index){
		ENTToyProductBean cell = _data[index];
		item.initData(cell);
	}

	override public ScrollItem getItem(Transform parent, int index){
		var prefab = (GameObject)Resources.Load("Prefabs/ENTToyListItem");
		return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
	}

	public override Vector2 getItemSize(int index)
	{
		return new Vector2(150, 125);
	}

}

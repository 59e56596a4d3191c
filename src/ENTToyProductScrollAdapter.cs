/*
 * Binds ENTToyBean entries to a MisaFen.UI scroller. Every cell comes from the same product prefab
 * at a fixed 308 by 378 size, whatever the entry holds.
 */
using MisaFen.UI;
using UnityEngine;

public class ENTToyProductScrollAdapter:ENTBaseAdater<ENTToyBean>
{
	public ENTToyProductScrollAdapter(MisaFen.UI.Scroller scroller)
		: base(scroller){
		
	}
	
	override public void onBindItem(ScrollItem item, int index){
		ENTToyBean cell = _data[index];
		item.initData(cell);
	}

	override public ScrollItem getItem(Transform parent, int index){
		var prefab = (GameObject)Resources.Load("Prefabs/ENTToyProductItem");
		return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
	}

	public override Vector2 getItemSize(int index)
	{
		return new Vector2(308, 378);
	}

}

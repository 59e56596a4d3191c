/*
 * Positions and scales a two-ring halo effect around a model. Awake caches the first two children
 * as the outer and inner rings, so the object needs at least two children and Awake must run
 * before either show method. ShowHolaEntity places the halo over a given model position at full
 * ring size. ShowVSHola shrinks the rings and places the halo over a formation slot taken from
 * ModelManager.Instance.vs_pos_list.
 */
using UnityEngine;

public class HaloEntity : MonoBehaviour
{
	public int haloType;

	private Transform outer_ring;
	private Transform inner_ring;

	/// <summary>
	/// Offsets added to the model position, picked by showType in ShowHolaEntity.
	/// </summary>
	private Vector3 _shouOffestPos = new Vector3 (0f, 9f, 5f);
	private Vector3 _danOffestPos = new Vector3 (0f, 6f, 15f);
	private Vector3 _danShopOffestPos = new Vector3 (-0.7f, 3.5f, 15f);

	private Vector3 _scaleOfHalo = new Vector3 (1f, 1f, 1f);

	private Vector3 _vsShouScale = new Vector3 (0.8f, 0.8f, 0.8f);
	private Vector3 _vsDanScale = new Vector3 (0.6f, 0.6f, 0.6f);

	public void Awake ()
	{
		outer_ring = this.gameObject.transform.GetChild (0);
		inner_ring = this.gameObject.transform.GetChild (1);
	}

	public void ShowHolaEntity (Vector3 modelPos, int showType)
	{
		// Scale is reset first, so a halo reused after ShowVSHola returns to full size; a showType
		// outside 1 to 3 keeps the old position.
		outer_ring.localScale = _scaleOfHalo;
		inner_ring.localScale = _scaleOfHalo;

		if (showType == 1) {
			this.gameObject.transform.localPosition = modelPos + _danOffestPos;
		} else if (showType == 2) {
			this.gameObject.transform.localPosition = modelPos + _shouOffestPos;
		} else if (showType == 3) {
			this.gameObject.transform.localPosition = modelPos + _danShopOffestPos;
		}
	}

	public void ShowVSHola (TopVSPosition posType, bool isShou)
	{
		if (isShou) {
			outer_ring.localScale = _vsShouScale;
			inner_ring.localScale = _vsShouScale;
		} else {
			outer_ring.localScale = _vsDanScale;
			inner_ring.localScale = _vsDanScale;
		}

		// Slots in this group get a negative x offset and all others a positive one; vs_pos_list
		// is indexed by the enum's integer value.
		if (posType == TopVSPosition.VS_1V1_POS_1 || posType == TopVSPosition.VS_2V2_POS_1 || posType == TopVSPosition.VS_2V2_POS_2 || posType == TopVSPosition.VS_3V3_POS_1 || posType == TopVSPosition.VS_3V3_POS_2 || posType == TopVSPosition.VS_3V3_POS_3) {
			if (isShou) {
				this.gameObject.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType] + new Vector3 (-0.8f, 8.5f, 3f);
			} else {
				this.gameObject.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType] + new Vector3 (-0.5f, 5f, 1f);
			}
		} else {
			if (isShou) {
				this.gameObject.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType] + new Vector3 (0.8f, 8.5f, 3f);
			} else {
				this.gameObject.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType] + new Vector3 (0.5f, 5f, 1f);
			}
		}
	}
}

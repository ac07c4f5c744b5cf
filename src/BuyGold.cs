/*
 * Starts an in-app purchase through OpenIAB when the buy button is clicked, choosing the store
 * product from the package value set on this component.
 */
using UnityEngine;

public class BuyGold : MonoBehaviour {
	public GoldPackage goldPackage;
	public UIImageButton bntBuy;
	// Use this for initialization
	void Start () {
		bntBuy.SetOnClick (() => {
			// A package value outside the four cases starts no purchase.
			switch(goldPackage){
			case GoldPackage.GOLD_PACKAGE1:
				OnePF.OpenIAB.purchaseProduct ("vn.zenmenix.kop.gold.tier1", "");
				break;
			case GoldPackage.GOLD_PACKAGE2:
				OnePF.OpenIAB.purchaseProduct ("vn.zenmenix.kop.gold.tier2", "");
				break;
			case GoldPackage.GOLD_PACKAGE3:
				OnePF.OpenIAB.purchaseProduct ("vn.zenmenix.kop.gold.tier5", "");
				break;
			case GoldPackage.GOLD_PACKAGE4:
				OnePF.OpenIAB.purchaseProduct ("vn.zenmenix.kop.gold.tier10", "");
				break;
			
			}
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

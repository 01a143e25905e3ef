using UnityEngine;
using UnityEngine.UI;

public class AmmoPack : MonoBehaviour 
{
	public Text SoftPrice;
	public Text HardPrice;

	public void SetPrices(int soft, int hard)
	{
		SoftPrice.text = Menu_Manager.instance.ConvertToSortedString(soft);
		HardPrice.text = Menu_Manager.instance.ConvertToSortedString(hard);
	}
}

/*
 * Fills and shows an order detail panel: first the time, number and pay-type fields, then the
 * section matching the order's OrderType, with name, paid price and total price.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderDetailPage : MonoBehaviour {

	public GameObject objProduct;
	public GameObject objmem;
	public GameObject objCoin;

	public Text createText;
	public Text payText;
	public Text completeText;
	public Text orderText;
	public Text payTypeText;
	public GameObject detailsPage;
	public GameObject wuliIconObj;

	//会员
	public Text mainName_huiyuan;
	public Text shifu_huiyuan;
	public Text zongjia_huiyuan;

	//科学币
	public Text mainName_kexuebi;
	public Text shifu_kexuebi;
	public Text zongjia_kexuebi;

	//产品
	public Text mainName_chanpin;
	public Text shifu_chanpin;
	public Text zongjia_chanpin;
	public Image image_chanpin;

	// Use this for initialization
	void Start () {

	}

	public void initData(OrderBean bean)
	{
        detailsPage.SetActive(true);
		createText.text = bean.createTime;
		payText.text = bean.payTime;
		completeText.text = bean.completeTime;
		orderText.text = bean.orderNumber;
		payTypeText.text = bean.payTypeStr;
		// Each section is active only when its type matches, so an unknown type hides all three.
		objProduct.SetActive(bean.type == OrderType.chanpin);
		objmem.SetActive(bean.type == OrderType.huiyuan);
		objCoin.SetActive(bean.type == OrderType.kexuebi);

		if (bean.type == OrderType.huiyuan)
		{
			// The extra icon shows for membership orders whose mainName lacks the same fixed
			// substring that OrderController checks.
			wuliIconObj.SetActive(!bean.mainName.Contains("科普知识"));
			mainName_huiyuan.text = bean.mainName;
			shifu_huiyuan.text = bean.price;
			zongjia_huiyuan.text = bean.truePrice;
		}
		
		if(bean.type == OrderType.kexuebi){
			mainName_kexuebi.text = bean.mainName;
			shifu_kexuebi.text = bean.price;
			zongjia_kexuebi.text = bean.truePrice;
		}


		if(bean.type == OrderType.chanpin)
		{
			mainName_chanpin.text = bean.mainName;
			shifu_chanpin.text = bean.price;
			zongjia_chanpin.text = bean.truePrice;
			// Only product orders load an image, through the sprite cache with no callback.
			SpriteCacheUtils.getSpriteCache().load(bean.productImgUrl, image_chanpin, null);
		}



	}
}

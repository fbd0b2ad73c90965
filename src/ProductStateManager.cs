/*
 * Keeps the saved state of 107 products; the reset builds them from the product release table and
 * saves them at once.
 */
using UnityEngine;
public class ProductStateManager : SingletonMonoBehaviour<ProductStateManager>
{

	//クラス配列
	public ProductState[] product {get;set;}

	public void LoadProductState()
	{
		product = StateFileManager.Instance.LoadProductState();
	}
	public void ResetProductState()
	{

		//解放クラス配列生成
		this.product = new ProductState[107];

		ProductRelease[] cls = CsvManager.ReadProductRelease();
		{
			for(int i = 0;i < this.product.Length;i++)
			{
				this.product[i] = new ProductState();
				// Products with no stone cost and a zero value start at status 2, the rest at 0;
				// the table must have at least 107 rows.
				if(cls[i].value_stone == 0 && cls[i].value.IsEqual(new BigInt()))
				{
					this.product[i].status = 2;
				}
				else
				{
					this.product[i].status = 0;
				}
			}
		}
		//プロダクトのリセットの際に、データも作成するのでセーブも行う
		StateFileManager.Instance.SaveProductState();
	}
}

/*
 * Parses a shop product from one Hashtable of a server reply, including its image list, product
 * type and optional linked game. GetProductsList downloads the product list through
 * NWWW.doWebAsyncAccess and rebuilds the static allProducts from it in the callback. The lookup
 * methods scan allProducts linearly, so they see only what the last completed download added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static MyUtility;
using UnityEngine;

[Serializable]
public class Product {
	public string id = string.Empty;
	public string title = string.Empty;
	public string description = string.Empty;
	public float price;
	public float discount = 1f;
	public int months;
	public string symbol = string.Empty;
	public List<string> images = new List<string>();
	
	public string productTypeId = string.Empty;
	public int productTypeValue;
	public string productTypeDescription = string.Empty;
	public bool hasRequired;
	
	public string gameCode = string.Empty;
	public Product(Hashtable d)
	{
		HashTableWrapper d1 = new HashTableWrapper(d);
		
		id = d1.GetValue<string>("id", string.Empty);
		title = d1.GetValue<string>("title", string.Empty);
		description = d1.GetValue<string>("description", string.Empty);
		price = d1.GetValue<float>("price", 0);
		// Discount arrives in tenths: 8 becomes 0.8, and a missing key gives 10, i.e. 1.0.
		discount = d1.GetValue<float>("discount", 10) * 0.1f;
		months = d1.GetValue<int>("months", 0);
		symbol = d1.GetValue<string>("symbol", string.Empty);
		hasRequired = d1.GetValue<bool>("hasRequired", false);
		
		ArrayList imageArray = d[@"images"] as ArrayList;
		// Each element is a Hashtable whose "url" string becomes one image entry.
		foreach(Hashtable pic in imageArray)
		{
			images.Add((string)pic["url"]);
		}
		
		//products_type
		
		HashTableWrapper d2 = new HashTableWrapper(d["products_type"] as Hashtable);
		// Type fields come from the nested "products_type" Hashtable.
		productTypeId = d2.GetValue<string>("id", string.Empty);
		productTypeValue = d2.GetValue<int>("value", 0);
		productTypeDescription = d2.GetValue<string>("description", string.Empty);
		
		//products_game
		
		Hashtable d3 = d["products_game"] as Hashtable;
		// The linked game is optional; without it gameCode stays empty.
		if(d3 != null)
		{
			HashTableWrapper d4 = new HashTableWrapper(d3["game"] as Hashtable);
			gameCode = d4.GetValue<string>("code", string.Empty);
		}
		
	}
	
	public static List<Product> allProducts = new List<Product>();
	
	
	public static IEnumerator GetProductsList(string url, MonoBehaviour m)
	{
		// Cleared before the request, so the list is empty while loading and stays empty if the
		// reply fails or has status false.
		allProducts.Clear();
		NWWW.NAsyncCallback onLoad = delegate(bool success, object data, object extra){
			if(success)
			{
				Hashtable o = data as Hashtable;
				// The cast requires "status" to be present and a boolean.
				bool status = (bool)o["status"];
				if(status)
				{
			
					Hashtable o1 = o["detail"] as Hashtable;
					ArrayList o2 = o1["products"] as ArrayList;
					
					foreach(Hashtable p in o2)
					{
						Product product = new Product(p);
						allProducts.Add(product);
					}
				}
			}
		};
		// Yielding the nested coroutine makes this one end only after doWebAsyncAccess ends.
		yield return m.StartCoroutine(NWWW.doWebAsyncAccess(url, onLoad, null,m));
	}
	
	/// <summary>
	/// First match or null; products with no linked game have an empty gameCode, so an empty code
	/// matches the first of them.
	/// </summary>
	public static Product GetProductByGameCode(string code)
	{
		foreach (Product signleProduct in allProducts)
		{
			if(signleProduct.gameCode == code)
			{
				return signleProduct;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Matches on productTypeValue, not on productTypeId; no match gives an empty list.
	/// </summary>
	public static List<Product> GetProductByType(int t)
	{
		List<Product> list = new List<Product>();
		foreach (Product signleProduct in allProducts)
		{
			if(signleProduct.productTypeValue == t)
			{
				list.Add(signleProduct);
			}
		}
		return list;
	}
	
	public static Product GetProductByID(string id)
	{
		foreach (Product signleProduct in allProducts)
		{
			if(signleProduct.id == id)
			{
				return signleProduct;
			}
		}
		return null;
	}
}

/*
 * Data for one sign-in day cell, read by SignInItems.InitDate. Multips starts at 2.
 */
using UnityEngine;
using MelvaLio.Model;

public class SignInGoodsInfo 
{ 
	public int VIPLv; 
	public string IconName = string.Empty; 
	public int GoodsCount; 
	public bool IsCheckOut;  
	public int Multips = 2; 
	public bool IsNowTime; 
	public QualityEnum Quality;
	public bool Isfragment;
}

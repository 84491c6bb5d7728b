/*
 * Static resource names and load locations for the in-game scene. The string fields give prefab
 * path patterns and default level names. The three properties build platform-dependent URLs for
 * asset bundles of scenes, level XML and world objects. Every path holds a {0} slot for a name to
 * be filled in by the caller.
 */
using UnityEngine;
namespace MelvaLio.InGame.Data
{
	public class MainGameData 
	{
		public static string URL = "file://" + "C:/AssetBundles/";
		/// <summary>
		/// The {0} placeholder takes the player variant, in the same way as the mercenary, carrier
		/// and weapon patterns below.
		/// </summary>
		public static string Path_Player = "Prefabs/Player/Player_{0}";
		public static string Path_Mercenary = "Prefabs/Mercenary/Mercenary_{0}";
		public static string Path_MercenaryWeapon = "Prefabs/MercenaryWeapon/weapon_{0}";  //佣兵武器
		public static string Path_Carrier = "Prefabs/Player/Carrier_{0}";
		public static string Path_Weapon = "Prefabs/Weapons/{0}";
		

		/// <summary>
		/// Default level names, kept as mutable statics so other code can point them at another
		/// level.
		/// </summary>
		public static string Scene_Name = "Level1";               //关卡1
		public static string SceneObject_Name = "SceneXMLLevel1_1";
		public static string ScenePath_Name = "AIDataLevel1_1";
		public static string AIWavePath_Name = "Level1_1";


		#region 网络模式
		/// <summary>
		/// These are Unity's StreamingAssets locations: under Raw on iOS, inside the APK via
		/// jar:file and "!/assets" on Android, and the StreamingAssets folder elsewhere. Each
		/// result still needs its {0} filled.
		/// </summary>
		public static string Path_Scene
		{
			get
			{
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return  "file://" + Application.dataPath + "/Raw/Environment/{0}.unity3d";
				}
				else if(Application.platform == RuntimePlatform.Android)
				{
					return "jar:file://" + Application.dataPath + "!/assets/Environment/{0}.unity3d";
				}
				else
				{
					return "file://" + Application.dataPath + "/StreamingAssets/Environment/{0}.unity3d";
				}
			}
		}

		#endregion
		#region 网络模式
		/// <summary>
		/// Same three-way platform choice as Path_Scene, pointing at the GamePVEXML bundle folder.
		/// </summary>
		public static string Path_XML
		{
			get
			{
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return "file://" + Application.dataPath + "/Raw/GamePVEXML/{0}.unity3d";
				}
				else if(Application.platform == RuntimePlatform.Android)
				{
					return "jar:file://" + Application.dataPath + "!/assets/GamePVEXML/{0}.unity3d";
				}
				else
				{
					return "file://" + Application.dataPath + "/StreamingAssets/GamePVEXML/{0}.unity3d";
				}
			}
		}
		#endregion
		

		
		#region 网络模式
		/// <summary>
		/// Same platform choice again, for the WorldObjects bundle folder.
		/// </summary>
		public static string Path_WorldObject
		{
			get
			{
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return "file://" + Application.dataPath + "/Raw/WorldObjects/{0}.unity3d";
				}
				else if(Application.platform == RuntimePlatform.Android)
				{
					return "jar:file://" + Application.dataPath + "!/assets/WorldObjects/{0}.unity3d";
				}
				else
				{
					return "file://" + Application.dataPath + "/StreamingAssets/WorldObjects/{0}.unity3d";
				}
			}
		}
	
		#endregion
	}
}

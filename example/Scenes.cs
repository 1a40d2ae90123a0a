// The engine's part: the title and home scenes as compact tables. A line is
// "[-]Parent/Name : Component Component" ("-" starts it hidden, no parent makes a root object);
// every object the scripts look up by name, with the components they read. Prefabs sit under the
// hidden root "Prefabs"; sprites and atlases are blank placeholders; the data tables are the
// TextAssets in Resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds a scene from the row tables below. Each row becomes one GameObject, and its components
/// are found by type name. The objects are then given the values the scripts read at start. Last,
/// the controller's public fields are filled by reflection. Rows are added in order, and a parent
/// is looked up by its bare name, so a parent row must come before its children.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These rows are shared by both scenes and are added first, so "UI Root", "Prefabs" and
	/// "LoadingCtrl" exist before any later row names them as a parent. The YesNo and Ok dialog
	/// roots are built active here.
	/// </summary>
	private static readonly string[] notices =
	{
		"UI Root",
		"-UI Root/Dialog", "Dialog/DialogLabel : UILabel", "-UI Root/DialogCollider",
		"-UI Root/Error", "Error/ErrorLabel : UILabel", "-UI Root/Collider",
		"LoadingCtrl : LoadingCtrl", "-LoadingCtrl/NowLoading : UILabel",
		"-Prefabs", "Prefabs/PrefabLabelMsg : UILabel",
		"UI Root_Dialog_YesNo : UIPanel", "UI Root_Dialog_YesNo/Black_Dialog_YesNo : UISprite",
		"UI Root_Dialog_YesNo/Base_Dialog_YesNo : UISprite", "Base_Dialog_YesNo/Dialog_YesNo_Msg",
		"Base_Dialog_YesNo/ButtonYes : UISprite UIButton", "Base_Dialog_YesNo/ButtonNo : UISprite UIButton",
		"UI Root_Dialog_Ok : UIPanel", "UI Root_Dialog_Ok/Black_Dialog_Ok : UISprite",
		"UI Root_Dialog_Ok/Base_Dialog_Ok : UISprite", "Base_Dialog_Ok/Dialog_Ok_Msg", "Base_Dialog_Ok/ButtonOk : UISprite UIButton",
	};

	/// <summary>
	/// The title scene adds only three objects, and none of them has a parent.
	/// </summary>
	private static readonly string[] title =
	{
		"Text : UILabel", "White : UISprite", "TitleCtrl : TitleCtrl",
	};

	/// <summary>
	/// The names here must not repeat one another or the shared rows. A child such as
	/// "Talk/TalkMsg" finds its parent under the single name "Talk", not a full path, and a second
	/// object with the same name would replace the first in the lookup.
	/// </summary>
	private static readonly string[] home =
	{
		// the room
		"Main Camera : Camera", "BackGround : SpriteRenderer", "BgFrame : SpriteRenderer",
		"Furniture_Table : SpriteRenderer", "Furniture_Wall : SpriteRenderer", "Furniture_Floor : SpriteRenderer",
		"Furniture_Counter : SpriteRenderer", "Furniture_Obje : SpriteRenderer", "Chair : SpriteRenderer",
		"Goods_Table", "Goods_Wall", "Goods_Floor", "Goods_Counter", "Goods_Obje",
		"Lure : SpriteRenderer", "Customer1 : SpriteRenderer", "StandResponse : SpriteRenderer",
		"Live2D_Canvas_Stand : LAppModelProxy", "Live2D_Canvas_Stand_Ai", "Live2D_Canvas_Cat",
		"-Dust1 : SpriteRenderer", "-TV_Hologram : SpriteRenderer", "SpriteTVMark : SpriteRenderer", "Telephone_Mark : SpriteRenderer",
		"HomeCtrl : HomeCtrl", "HomeClick : HomeClick BoxCollider", "WebViewAmoad : WebViewAmoad",
		"SoundPlayerVoiceStand : AudioSource", "ButtonFast : UIButton", "ButtonFast/LabelFast : UILabel",
		// the home screen's widgets
		"UI Root/Announce : UILabel", "UI Root/Talk : UISprite", "Talk/TalkMsg : UILabel",
		"-UI Root/Talk_Left : UISprite", "Talk_Left/TalkMsg_Left : UILabel", "-UI Root/Talk_Cat : UISprite", "Talk_Cat/TalkMsg_Cat : UILabel",
		"UI Root/ButtonMenu : UISprite UIButton", "ButtonMenu/LabelMenu : UILabel",
		"UI Root/SpriteCleanAi : UISprite", "UI Root/SpriteCleanAkari : UISprite", "UI Root/SpriteStandVisitResponse : UISprite",
		"UI Root/SpriteVisitor : UISprite", "UI Root/SpriteFurnitureTable : UISprite", "UI Root/SpriteFurnitureObje : UISprite",
		"UI Root/SpriteFurnitureFloor : UISprite", "UI Root/SpriteFurnitureWall : UISprite", "UI Root/SpriteFurnitureFrame : UISprite",
		"UI Root/SpriteLure : UISprite", "UI Root/SpriteBackground : UISprite", "UI Root/SpriteBackgroundFrame : UISprite",
		"UI Root/Customer1_Baloon", "Customer1_Baloon/SpriteBaloonCustomer : UISprite",
		"UI Root/Stand_VisitResponse_Baloon", "Stand_VisitResponse_Baloon/SpriteBaloonStand : UISprite",
		"-UI Root/Black : UISprite", "-UI Root/BlackBefore : UISprite", "-UI Root/BlackBeforeStand : UISprite",
		"-UI Root/BlackBeforeCat : UISprite", "-UI Root/BlackCurtain : UISprite",
		// the menu and the other menu
		"-UI Root_Menu", "UI Root_Menu/ButtonShop", "UI Root_Menu/ButtonMakeover", "UI Root_Menu/ButtonChange",
		"UI Root_Menu/ButtonAlbum", "UI Root_Menu/ButtonAdvice : UIButton", "UI Root_Menu/ButtonConfig",
		"-UI Root_Config", "UI Root_Config/ButtonManual", "UI Root_Config/ButtonSocial", "UI Root_Config/ButtonOfficialWebSite",
		"UI Root_Config/ButtonReview", "UI Root_Config/ButtonConfigAdvice : UIButton", "ButtonConfigAdvice/LabelBtnConfigAdvice : UILabel",
		"UI Root_Config/ButtonSupport", "ButtonSupport/LabelBtnConfigSupport : UILabel",
		// the lists: shop, supply, makeover, change, album
		"-UI Root_ScrollView", "UI Root_ScrollView/Camera_ScrollView : Camera", "UI Root_ScrollView/Base : UISprite UIButton",
		"-UI Root_ScrollView/BaseLong : UISprite", "UI Root_ScrollView/Title_ScrollView : UISprite",
		"UI Root_ScrollView/ScrollView : UIScrollView UIPanel", "UI Root_ScrollView/Arrow_L", "UI Root_ScrollView/Arrow_R",
		"UI Root_ScrollView/Pt_ScrollView", "Pt_ScrollView/PtValue_ScrollView : UILabel",
		"UI Root_ScrollView/CategoryBase", "UI Root_ScrollView/CategoryPop", "UI Root_ScrollView/CategorySupply : UISprite UIButton",
		"CategorySupply/CategorySupplyImage : UISprite", "CategorySupply/CategorySupplyName", "CategorySupply/CategorySupplyEmpty",
		"UI Root_ScrollView/MakeoverTable : UISprite UIButton", "MakeoverTable/MakeoverImageTable : UISprite", "MakeoverTable/MakeoverNameTable",
		"UI Root_ScrollView/MakeoverWall : UISprite UIButton", "MakeoverWall/MakeoverImageWall : UISprite", "MakeoverWall/MakeoverNameWall",
		"UI Root_ScrollView/MakeoverFloor : UISprite UIButton", "MakeoverFloor/MakeoverImageFloor : UISprite", "MakeoverFloor/MakeoverNameFloor",
		"UI Root_ScrollView/MakeoverCounter : UISprite UIButton", "MakeoverCounter/MakeoverImageCounter : UISprite", "MakeoverCounter/MakeoverNameCounter",
		"UI Root_ScrollView/MakeoverObje : UISprite UIButton", "MakeoverObje/MakeoverImageObje : UISprite", "MakeoverObje/MakeoverNameObje",
		"UI Root_ScrollView/FurniturePowerSum : UISprite", "UI Root_ScrollView/Supply",
		"Supply/SupplyName", "Supply/SupplyCountRight", "Supply/SupplyImage",
		// gifts
		"-UI Root_Gift", "UI Root_Gift/Base_Gift : UISprite", "UI Root_Gift/ScrollView_Gift : UIScrollView UIPanel",
		"UI Root_Gift/Pt_Gift", "Pt_Gift/PtValue_Gift : UILabel", "UI Root_Gift/Button_GiftGet : UIButton",
		"UI Root_Gift/Arrow_U", "UI Root_Gift/Arrow_D",
		// the TV dialog and the basic dialog
		"-UI Root_Dialog_TV", "UI Root_Dialog_TV/MsgHead_Dialog_TV : UILabel", "UI Root_Dialog_TV/Image_CM", "UI Root_Dialog_TV/Image_TV",
		"UI Root_Dialog_TV/PresentWindow", "PresentWindow/PresentIcon : UISprite", "UI Root_Dialog_TV/MsgFooter : UILabel",
		"-UI Root_Dialog_TV/MsgFooterReview : UILabel", "-UI Root_Dialog_TV/MsgFooterResist : UILabel",
		"-UI Root_Dialog_TV/MsgRequestReview : UILabel", "-UI Root_Dialog_TV/MsgRequestResist : UILabel",
		"-UI Root_Dialog_Basic", "UI Root_Dialog_Basic/Black_Dialog_Basic : UISprite",
		"UI Root_Dialog_Basic/Base_Dialog_Basic_Msg : UISprite", "Base_Dialog_Basic_Msg/Dialog_Basic_Msg",
		// the manual
		"-UI Root_Manual", "UI Root_Manual/ScrollView_Manual : UIScrollView UIPanel",
		"-UI Root_ManualOption", "UI Root_ManualOption/ManualOption_Msg : UILabel",
		"-UI Root_ManualOption/Manual2_L", "-UI Root_ManualOption/Manual3_L", "-UI Root_ManualOption/Manual3_R", "-UI Root_ManualOption/Manual4_L",
		"UI Root_ManualOption/ManualPage0 : UISprite", "UI Root_ManualOption/ManualPage1 : UISprite", "UI Root_ManualOption/ManualPage2 : UISprite",
		"UI Root_ManualOption/ManualPage3 : UISprite", "UI Root_ManualOption/ManualPage4 : UISprite", "UI Root_ManualOption/ManualPage5 : UISprite",
		"UI Root_ManualOption/ManualPage6 : UISprite",
		// prefabs and atlases
		"Prefabs/PrefabItem : UISprite UIDragScrollView BoxCollider UIButton TweenScale", "Prefabs/PrefabItemImage : UISprite UIDragScrollView",
		"Prefabs/PrefabItemLabel : UILabel UIDragScrollView", "Prefabs/PrefabItemStar : UISprite UIDragScrollView",
		"Prefabs/PrefabItemStarEmpty : UISprite UIDragScrollView", "Prefabs/PrefabItemGiftIcon : UISprite UIDragScrollView BoxCollider",
		"Prefabs/PrefabItemGiftDetail : UISprite UIDragScrollView BoxCollider", "Prefabs/PrefabLabelMenu : UILabel",
		"Prefabs/PrefabHomeStandIcons : UIAtlas", "Prefabs/PrefabHomeAlbumIcons : UIAtlas",
		"Prefabs/uiAtlasVisitItemIcons : UIAtlas", "Prefabs/uiAtlasFurnitureIcons : UIAtlas",
	};

	/// <summary>
	/// Maps each object's own name, not its path, to that object. When a name repeats, the last
	/// object added wins, both for later parent lookups and for Get.
	/// </summary>
	private static Dictionary<string, GameObject> objects;

	// Builds the scene "title" or "home" and returns its controller's object.
	public static GameObject Build(string scene)
	{
		// Only the lookup table is reset here, so rows and fields resolve against this build's
		// objects. Nothing in this method destroys the objects that an earlier Build made.
		objects = new Dictionary<string, GameObject>();
		// Any scene name other than "title" builds the home scene.
		foreach (string line in notices.Concat(scene == "title" ? title : home))
		{
			Add(line);
		}
		// Both scenes get this text, but NowLoading is a hidden row, so Show does not list it
		// until it is activated.
		Get<UILabel>("NowLoading").text = "Now Loading...";
		if (scene == "title")
		{
			Get<UILabel>("Text").text = "TAP TO START";
			// Inspect runs after every row exists and is set up, because each field is filled by
			// looking up its own name in objects.
			Inspect(Get<TitleCtrl>("TitleCtrl"));
			// Player keeps the object returned here as Controller, the object that "call" commands
			// are sent to.
			return objects["TitleCtrl"];
		}
		// The title branch returns above, so only the home scene hides the two dialog roots.
		objects["UI Root_Dialog_YesNo"].SetActive(false);
		objects["UI Root_Dialog_Ok"].SetActive(false);
		// Announce starts fully transparent at (540, 480).
		Get<UILabel>("Announce").alpha = 0f;
		Get<UILabel>("Announce").transform.localPosition = new Vector3(540f, 480f);
		Get<UILabel>("LabelMenu").text = "MENU";
		Get<UILabel>("LabelFast").text = "Off";
		Get<UILabel>("MsgFooter").text = "見ますか？";
		// These three labels and MsgRequestResist sit on hidden rows, so they hold text but stay
		// out of Show until something activates them.
		Get<UILabel>("MsgFooterReview").text = "レビューを書きますか？";
		Get<UILabel>("MsgFooterResist").text = "事前登録のページを開きますか？";
		Get<UILabel>("MsgRequestReview").text = "レビューを書いてくれたら20000ptプレゼント";
		Get<UILabel>("MsgRequestResist").text = "事前登録で記念の人形プレゼント";
		// Show prints a SpriteRenderer's sprite name, and an object without a sprite gives no
		// line. Dust1 and TV_Hologram are hidden, so they show only once activated.
		Get<SpriteRenderer>("Chair").sprite = new Sprite("chair");
		Get<SpriteRenderer>("Dust1").sprite = new Sprite("dust");
		Get<SpriteRenderer>("TV_Hologram").sprite = new Sprite("tv_hologram");
		Get<SpriteRenderer>("SpriteTVMark").sprite = new Sprite("tv_cm_mark");
		Get<SpriteRenderer>("Telephone_Mark").sprite = new Sprite("telephone_mark");
		Get<SpriteRenderer>("Telephone_Mark").transform.localScale = new Vector3(2.2f, 2.2f);
		// After UpdateModel sets reload, the proxy's next Update records this path as loadedPath
		// and tells HomeCtrl that loading has finished.
		Get<LAppModelProxy>("Live2D_Canvas_Stand").path = "live2d/akari/akari.model.json";
		Get<UISprite>("PrefabItemStar").spriteName = "star";
		Get<UISprite>("PrefabItemStarEmpty").spriteName = "star_empty";
		// EngineHost calls Update only on enabled behaviours, so this prefab's TweenScale does not
		// change its scale while it stays disabled.
		Get<TweenScale>("PrefabItem").enabled = false;
		foreach (string name in new[] { "SpriteCleanAi", "SpriteCleanAkari", "SpriteBaloonStand", "SpriteBaloonCustomer" })
		{
			// These sprites start transparent, so whatever reads alpha sees them as not shown.
			Get<UISprite>(name).alpha = 0f;
		}
		// Sprites that Size never touches keep the widget default of 100 by 100. That size also
		// sets how much each widget adds to a scroll view's bounds.
		Size("Base", 1280, 600);
		Size("BaseLong", 1960, 600);
		Size("Base_Gift", 1000, 600);
		Size("FurniturePowerSum", 1280, 60);
		// Clip offsets start at zero. A drag of dx 30 moves ScrollView from x -12 to 18 and sets
		// clipOffset.x to -30. ResetPosition then adds the offset back, giving 18 - 30 = -12, and
		// the offset returns to 0.
		Panel("ScrollView", 1200f, 560f, -12f, -51f);
		Panel("ScrollView_Gift", 900f, 440f, 0f, -51f);
		Panel("ScrollView_Manual", 842f, 500f, 0f, 0f);
		// This runs for i from 0 to 6, matching the seven rows ManualPage0 to ManualPage6. Only
		// page 0 starts as "page_enable".
		for (int i = 0; i < 7; i++)
		{
			Get<UISprite>("ManualPage" + i).spriteName = i == 0 ? "page_enable" : "page_disable";
		}
		// The home controller's fields are filled last, once every object and value above is in
		// place.
		Inspect(Get<HomeCtrl>("HomeCtrl"));
		return objects["HomeCtrl"];
	}

	/// <summary>
	/// Parses one row. For "Talk/TalkMsg : UILabel" the object is named "TalkMsg", its parent is
	/// the object named "Talk", it gets a UILabel and it stays active. A row like "UI Root" has no
	/// slash, so the whole text is the name and the object is a root.
	/// </summary>
	private static void Add(string line)
	{
		bool hidden = line.StartsWith("-");
		// The name and components are split on " : ", and the component list is then split on
		// single spaces.
		string[] parts = line.TrimStart('-').Split(" : ");
		string path = parts[0];
		int slash = path.LastIndexOf('/');
		GameObject go = new GameObject(path.Substring(slash + 1));
		// A parent name that is not yet in objects throws KeyNotFoundException, so row order
		// matters.
		if (slash > 0)
		{
			go.transform.parent = objects[path.Substring(0, slash)].transform;
		}
		// A hidden parent makes all of its children inactive in the hierarchy, for example
		// everything under "Prefabs". EngineHost does not run their scripts, and Show skips them.
		go.SetActive(!hidden);
		if (parts.Length > 1)
		{
			// The component type is known only as a name at run time, so the generic AddComponent
			// is closed over the found type by reflection.
			MethodInfo add = typeof(GameObject).GetMethod("AddComponent");
			foreach (string component in parts[1].Split(' '))
			{
				// Types in UILabel's assembly are searched first, then those in HomeCtrl's, by
				// simple name. The first match is used, and a name that matches nothing makes
				// First throw InvalidOperationException.
				Type type = typeof(UILabel).Assembly.GetTypes().Concat(typeof(HomeCtrl).Assembly.GetTypes()).First(t => t.Name == component);
				add.MakeGenericMethod(type).Invoke(go, null);
			}
		}
		// Adding an object under a name that already exists replaces the earlier entry.
		objects[go.name] = go;
	}

	/// <summary>
	/// The name must be in objects, otherwise KeyNotFoundException is thrown.
	/// </summary>
	private static T Get<T>(string name) where T : Component
	{
		return objects[name].GetComponent<T>();
	}

	/// <summary>
	/// Sets the sprite's width and height in widget units, replacing the default of 100.
	/// </summary>
	private static void Size(string name, int width, int height)
	{
		Get<UISprite>(name).width = width;
		Get<UISprite>(name).height = height;
	}

	/// <summary>
	/// Sets the panel's width and height and the object's local position. ResetPosition later
	/// returns the object to this position.
	/// </summary>
	private static void Panel(string name, float width, float height, float x, float y)
	{
		Get<UIPanel>(name).width = width;
		Get<UIPanel>(name).height = height;
		objects[name].transform.localPosition = new Vector3(x, y);
	}

	// What the editor's inspector holds: prefabs and atlases by field name, the data tables,
	// and blank placeholder sprites for every sprite field and array.
	private static void Inspect(MonoBehaviour controller)
	{
		// Holds the length of each Sprite[] field by field name. A Sprite[] field that is not
		// listed here makes the lookup below throw KeyNotFoundException.
		Dictionary<string, int> arrays = new Dictionary<string, int>
		{
			{ "PutItemSprite", 51 }, { "PutVisitItemSprite", 51 }, { "VisitorSprite", 26 }, { "VisitorResponseStand", 2 },
		};
		// Only public fields are visited, and fields of other types are left as they are.
		foreach (FieldInfo f in controller.GetType().GetFields())
		{
			if (f.FieldType == typeof(GameObject))
			{
				// The field's name must match an object built from the rows, for example a prefab
				// under "Prefabs".
				f.SetValue(controller, objects[f.Name]);
			}
			else if (f.FieldType == typeof(UIAtlas))
			{
				f.SetValue(controller, objects[f.Name].GetComponent<UIAtlas>());
			}
			else if (f.FieldType == typeof(TextAsset))
			{
				// The data table is loaded from Resources under the field's own name.
				f.SetValue(controller, Resources.Load(f.Name));
			}
			else if (f.FieldType == typeof(Sprite))
			{
				// The sprite is named after the field, so Show and any other name check see that
				// name.
				f.SetValue(controller, new Sprite(f.Name));
			}
			else if (f.FieldType == typeof(Sprite[]))
			{
				// The suffix is always two digits. PutItemSprite, with 51 entries, gets
				// PutItemSprite00 through PutItemSprite50, and VisitorResponseStand gets 00 and
				// 01.
				f.SetValue(controller, Enumerable.Range(0, arrays[f.Name]).Select(i => new Sprite(f.Name + i.ToString("00"))).ToArray());
			}
		}
	}
}

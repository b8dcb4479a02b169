// The host's part: the wardrobes (Vestiaire_controller) with their costumes and accessory prefabs, the Cloakroom
// panel's buttons, the avatars' clothes slots (AvatarClothesController), the profile pictures (ProfileController,
// PicturePlayersController) and the Cloakroom zone of PointCom. No logic: objects, fields and wiring.
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	public static readonly string[] Wardrobes = { "Gala", "Mariage", "Rythmo" };
	static readonly string[] Genders = { "unitor", "hommes", "femmes" };

	// scene_multi_00: the wardrobes, the Cloakroom panel's buttons and the profile pictures
	static void BuildCloakroomAndProfile(GameObject ui)
	{
		Vestiaire_controller vc = GameObject.FindWithTag("ntwkCtrl").GetComponent<Vestiaire_controller>();
		vc.vestiaires = System.Array.ConvertAll(Wardrobes, Wardrobe);
		InterfaceMenuController_PC pc = ui.GetComponentInChildren<InterfaceMenuController_PC>();
		Transform v = pc.Panel_MenuVestiaire.transform;
		Button("Bt_Prev_Vestiaire", pc.BtsPrevNext_MenuVestiaire.transform, vc.prev_vestiaire);
		Button("Bt_Next_Vestiaire", pc.BtsPrevNext_MenuVestiaire.transform, vc.next_vestiaire);
		Button("Bt_Prev_Costume", v, vc.porter_costume_prev);
		Button("Bt_Next_Costume", v, vc.porter_costume_next);
		foreach (string type in new[] { Vestiaire.type_prefab_cape, Vestiaire.type_prefab_sceptre, Vestiaire.type_prefab_couronne })
		{
			Button("Bt_Prev_" + type, v, () => vc.porter_type_prefab_prev(type));
			Button("Bt_Next_" + type, v, () => vc.porter_type_prefab_next(type));
		}
		Button("Bt_Prev_Bracelets", v, vc.porter_bracelet_prev);
		Button("Bt_Next_Bracelets", v, vc.porter_bracelet_next);
		Button("Bt_Prev_Modele_Cape", v, () => vc.porter_modele_prefab_prev(Vestiaire.type_prefab_cape));
		Button("Bt_Next_Modele_Cape", v, () => vc.porter_modele_prefab_next(Vestiaire.type_prefab_cape));
		Button("Bt_Reset", v, vc.RAZ_Vestiaire_localplayer);

		ProfileController profile = Add<ProfileController>("InterfaceController", ui.transform);
		profile.image_profil = Add<Image>("Image_Profil", profile.transform).gameObject;
		profile.profil_defaut_U = Sprite("Profil_U");
		profile.profil_defaut_MB = Sprite("Profil_MB"); profile.profil_defaut_FB = Sprite("Profil_FB");
		profile.profil_defaut_MJ = Sprite("Profil_MJ"); profile.profil_defaut_FJ = Sprite("Profil_FJ");
		profile.profil_defaut_MN = Sprite("Profil_MN"); profile.profil_defaut_FN = Sprite("Profil_FN");
		profile.profil_defaut_MR = Sprite("Profil_MR"); profile.profil_defaut_FR = Sprite("Profil_FR");
		Button("Bt_Load_Photo", pc.Panel_profile.transform, profile.load_photo);
		PicturePlayersController pictures = pc.Panel_photoplayer.AddComponent<PicturePlayersController>();
		pictures.image_profil = Add<Image>("Image_Profil", pictures.transform).gameObject;
		pictures.txt_player_name = Label("Txt_Player_Name", pictures.transform);
	}

	// a wardrobe: an empty costume and no accessory first, then two of each
	static Vestiaire Wardrobe(string name)
	{
		var w = new Vestiaire { nom_vestiaire = name, collection_Costumes = new[] { Costume(null), Costume(name + "1"), Costume(name + "2") } };
		foreach (string g in Genders)
		{
			Accessories(w, "collection_Capes_" + g, name + "_Cape_" + g);
			Accessories(w, "collection_Sceptres_" + g, name + "_Sceptre_" + g);
			Accessories(w, "collection_Bracelets_G_" + g, name + "_BraceletG_" + g);
			Accessories(w, "collection_Bracelets_D_" + g, name + "_BraceletD_" + g);
			Accessories(w, "collection_Couronnes_" + g, name + "_Couronne_" + g);
		}
		return w;
	}

	static void Accessories(Vestiaire w, string field, string name)
	{
		typeof(Vestiaire).GetField(field).SetValue(w, new[] { null, Accessory(name + "1"), Accessory(name + "2") });
	}

	// an accessory prefab: one mesh and three decoration models of its material
	static GameObject Accessory(string name)
	{
		GameObject a = Engine.CreatePrefab(name);
		a.tag = "Avatar_accessoire";
		GameObject mesh = Obj("Mesh", a.transform);
		Material[] models = { Mat(name + "_Deco0"), Mat(name + "_Deco1"), Mat(name + "_Deco2") };
		SkinnedMeshRenderer smr = mesh.AddComponent<SkinnedMeshRenderer>();
		smr.sharedMaterial = models[0];
		var group = new Accessoire_MeshGroup(models[0]) { Modeles_Materials = models, skinnedmeshs = new[] { smr } };
		a.AddComponent<Accessoire_Material_Controller>().liste_composants = new[]
		{
			new AccessoireComposant { nom_objet = "Mesh", objet = mesh, liste_groupes_meshs = new[] { group } },
		};
		return a;
	}

	// a costume: its lower and upper body materials and its outfit for each race and gender (none: the bare body)
	static Costume Costume(string name)
	{
		var c = new Costume { nom = name ?? "" };
		foreach (System.Reflection.FieldInfo f in typeof(Costume).GetFields())
			if (f.FieldType == typeof(Costume_avatar))
			{
				string n = name + "_" + f.Name.Replace("costume_", "");
				var ca = new Costume_avatar();
				if (name != null)
				{
					ca.costume_lower_mat = Mat(n + "_Lower"); ca.costume_upper_mat = Mat(n + "_Upper");
					ca.habit = Engine.CreatePrefab(n + "_Habit");
					ca.habit.tag = "Avatar_accessoire";
				}
				f.SetValue(c, ca);
			}
		return c;
	}

	// a material with its own texture, as the project's are (the wardrobe tells the body's materials apart by texture)
	static Material Mat(string name) { return new Material(Shader.Find("Standard")) { name = name, mainTexture = new Texture2D(4, 4) { name = name } }; }

	// an avatar prefab's clothes: its body parts, the outfit and accessory slots; a remote one has its default picture
	static void Clothes(GameObject av, string name)
	{
		AvatarClothesController c = av.AddComponent<AvatarClothesController>();
		c.lower_body = Obj("LowerBody", av.transform);
		c.lower_body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat(name + "_Lower");
		c.upper_body = Obj("UpperBody", av.transform);
		c.upper_body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat(name + "_Upper");
		c.accessoires_origine = new[] { Obj("Ceinture", av.transform) };
		c.emplacement_habit = Obj("Habit", av.transform, false);
		c.emplacement_cape = Obj("Cape", av.transform);
		c.emplacement_sceptre = Obj("Sceptre", av.transform);
		c.emplacement_braceletG = Obj("BraceletG", av.transform);
		c.emplacement_braceletD = Obj("BraceletD", av.transform);
		c.emplacement_couronne = Obj("Couronne", av.transform);
		Profil_avatar p = av.GetComponent<Profil_avatar>();
		if (p != null) p.image_profil = Sprite("Profil_" + name);
	}

	// PointCom: the zone that opens the Cloakroom panel
	static void BuildCloakroomZone()
	{
		GameObject zone = Obj("Zone_Vestiaire");
		zone.transform.position = new Vector3(-20f, 0f, 0f);
		zone.AddComponent<BoxCollider>().isTrigger = true;
		zone.AddComponent<PanelVestiaireDeclencheur>().nom_vestiaire = "Gala";
	}
}

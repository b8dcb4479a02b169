// The host's part: the world scenes a player travels to from the Scenes menu, and their entries in
// MultiSceneControler.liste_scenes as the inspector set them: a garden with a complementary sky scene and no fly,
// a loft, a temple behind a password, a scene downloaded as an asset bundle, a scene with a random terrain, and
// "Abysse", listed but never built (its load never ends). No logic: only objects, fields and wiring.
using System.Linq;
using UnityEngine;

public static partial class Host
{
	static void RegisterTravelScenes()
	{
		foreach (string scene in new[] { "Jardin", "Loft_Ada", "Temple", "Nebula", "Dunes" }) Engine.RegisterScene(scene, BuildPointCom);
		Engine.RegisterScene("Jardin_Ciel", () => Obj("Ciel"));
	}

	static void BuildTravelScenes(MultiSceneControler msc)
	{
		msc.liste_scenes = msc.liste_scenes.Concat(new[]
		{
			TravelScene("Jardin", "Le Jardin", o => { o.activer_fly = false; o.Menu_SceneTeleport_actif = o.Menu_Anims_actif = true; }, "Jardin_Ciel"),
			TravelScene("Loft_Ada", "Loft d'Ada", o => o.est_un_loft = true),
			TravelScene("Temple", "Le Temple", o => o.mot_de_passe = true),
			TravelScene("Nebula", "Nebula", o => o.telechargement_scene_assetbundle = true),
			TravelScene("Dunes", "Les Dunes", o => o.generation_aleatoire_terrain = true),
			TravelScene("Abysse", "Abysses", o => { }),
		}).ToArray();
		GameObject.Find("Interface/Interface_PC/Panel_AccessScene").GetComponent<AccessSceneController>().multiscctrlr = msc;
	}

	static SceneObject TravelScene(string scene, string shown, System.Action<SceneInterfaceProperties> options, params string[] complementary)
	{
		var o = new SceneInterfaceProperties { Menu_SceneTeleport_actif = true, liste_noms_vestiaires = new string[0] };
		options(o);
		return new SceneObject
		{
			nom_scene_UNITY = scene, nom_scene_AFFICHEENGAME = shown, option_particuliere_pour_la_scene = true, options_scene = o,
			inclure_scenes_complementaire = complementary.Length > 0, nom_scenes_complementaires_UNITY = complementary,
			image_chargement_scene_PC_WebGL = Sprite("Loading_" + scene), image_chargement_scene_Android = Sprite("Loading_" + scene + "_Android"),
		};
	}
}

using UnityEngine;

using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Entities.Data;

/// <summary>
/// Creates the local avatar and the remote avatars from SmartFox extension responses, and places
/// the local player or a pilot's vessel on the scene's spawn points.
/// </summary>
public class PlayersSpawnController : MonoBehaviour
{
	/// <summary>
	/// Prefabs per gender and type letter: A unitary, B Blanche, C Jaune, D Noire, E Rouge; local
	/// and remote sets are separate.
	/// </summary>
	[Header("Avatars local player")]
	public Transform loc_unitaryM;
	public Transform loc_unitaryF;
	public Transform loc_RaceBlancheM;
	public Transform loc_RaceBlancheF;
	public Transform loc_RaceJauneM;
	public Transform loc_RaceJauneF;
	public Transform loc_RaceNoireM;
	public Transform loc_RaceNoireF;
	public Transform loc_RaceRougeM;
	public Transform loc_RaceRougeF;

	[Header("Avatars remote players")]
	public Transform rem_unitaryM;
	public Transform rem_unitaryF;
	public Transform rem_RaceBlancheM;
	public Transform rem_RaceBlancheF;
	public Transform rem_RaceJauneM;
	public Transform rem_RaceJauneF;
	public Transform rem_RaceNoireM;
	public Transform rem_RaceNoireF;
	public Transform rem_RaceRougeM;
	public Transform rem_RaceRougeF;

	/// <summary>
	/// Counts the RmPl responses of the current listing against the Nb_RmPl each response carries.
	/// </summary>
	private int remotePlayerCount;
	private bool Local_Avatar_instancie;
	private bool all_remotes_instancies;
	private GameObject localplayer;
	private VesselController VessCtrler ;

	// smartFox
	private SmartFox smartFox;

	/// <summary>
	/// These hold the "Sphere" descendants of the spawn objects, not the objects themselves.
	/// </summary>
	private Transform spawnPoint1;//Unitary spawn
	private GameObject spawngroup2;
	private Transform[] spawnPoints2;
	private GameObject spawngroup3;
	private Transform[] spawnPoints3;
	private GameObject spawngroup4;
	private Transform[] spawnPoints4;
	private GameObject spawngroup5;
	private Transform[] spawnPoints5;

	private static System.Random random = new System.Random();

	[Header("Nom du gameobjet arrivee vessels :")]
	public string nom_arrivee_vessel = "ArriveeVessel";
	

	// --------------------------------------------
	// 1.  Connection smartfox 
	// --------------------------------------------
	private void Awake() {
		// LocalPlayer must be in the scene when Awake runs. Without an initialised connection
		// smartFox stays null and no response handler is registered.
		localplayer = GameObject.Find ( "LocalPlayer" ) ;
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
			SubscribeEvents();
		}
	}

	//recupere le point de spawn unitaire et les groupes de points de spawn de la scene
	private void init_spawn_points(){
		// All five objects must be active in the scene: GameObject.Find returns null otherwise and
		// reading its transform throws.
		spawnPoint1 = GameObject.Find ( "SpawnPoint_101" ).transform;//Unitary spawn
		spawnPoint1 = get_sphere_in_spawnpoint( spawnPoint1 ) ;

		spawngroup2 = GameObject.Find("SpawnPointGroup_RaceBlanche");
		spawnPoints2 = get_spheres_in_spawngroup ( spawngroup2.transform );
		
		spawngroup3 = GameObject.Find("SpawnPointGroup_RaceJaune");
		spawnPoints3 = get_spheres_in_spawngroup( spawngroup3.transform );
		
		spawngroup4 = GameObject.Find("SpawnPointGroup_RaceNoire");
		spawnPoints4 = get_spheres_in_spawngroup( spawngroup4.transform );
		
		spawngroup5 = GameObject.Find("SpawnPointGroup_RaceRouge");
		spawnPoints5 = get_spheres_in_spawngroup( spawngroup5.transform );
	}
	
	/// <summary>
	/// Subscribe SmartFoxServer events
	/// </summary>
	private void SubscribeEvents() {
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	
	/// <summary>
	/// Gère la création du joueur local : en mode monojoueur, on récupère les données du joueur depuis le script staticswitches,
	/// sinon on demande les données du joueur local à la base de données.
	/// </summary>
	void Start () { 

		// Needs a VesselController on the object tagged ntwkCtrl; the remote checks below go
		// through it.
		VessCtrler = GameObject.FindGameObjectWithTag ( "ntwkCtrl" ).GetComponent<VesselController> ();
		if (StaticSwitches.mode_monoplayer) {
			create_local_player_monoplayer () ;
		}
		else if ( !Local_Avatar_instancie ) {

			//on va créer le joueur local à l'arrivée (tant qu'à charger l'objet et faire la requete, aurait pu être fait à l'init)
			AskLocalPlayerDataFromDB();

		}
	}

	private void AskLocalPlayerDataFromDB()
	{
		ISFSObject dataObj = new SFSObject();
		//la partie extensions utilisée côté serveur
		dataObj.PutUtfString(  "cmd" , "loDa"  ); //envoi de la chaine de caractère loDa , load Data
		smartFox.Send( new ExtensionRequest("loDa", dataObj) );

	}

	void create_local_player_monoplayer() {
		CreateLocalPlayer ( StaticSwitches.avatarGenre, StaticSwitches.avatarType );
		Local_Avatar_instancie = true;
	}
	
	/// <summary>
	/// Maps gender "M" or "F" and the type letter to a prefab. An unknown type letter falls back to
	/// Rouge of that gender; an unknown gender returns loc_RaceRougeM whatever is_local is.
	/// </summary>
	private Transform get_Avatar ( string db_avG , string av_typ , bool is_local) {

		if (db_avG == "M") {
			switch (av_typ) {
			case "A": if( is_local ){ return loc_unitaryM; } else {return rem_unitaryM;}
			case "B": if( is_local ){ return loc_RaceBlancheM; } else { return rem_RaceBlancheM; }
			case "C": if( is_local ){ return loc_RaceJauneM; } else { return rem_RaceJauneM; }
			case "D": if( is_local ){ return  loc_RaceNoireM; } else { return rem_RaceNoireM; }
			case "E": if( is_local ){ return loc_RaceRougeM; } else { return rem_RaceRougeM; }
			default : if( is_local ){ return loc_RaceRougeM; } else { return rem_RaceRougeM; }
			}
		} else if (db_avG == "F") {
			switch (av_typ) {
			case "A": if( is_local ){ return  loc_unitaryF ; } else { return rem_unitaryF; }
			case "B": if( is_local ){ return loc_RaceBlancheF; } else { return rem_RaceBlancheF; }
			case "C": if( is_local ){ return loc_RaceJauneF; } else { return rem_RaceJauneF; }
			case "D": if( is_local ){ return loc_RaceNoireF; } else { return rem_RaceNoireF; }
			case "E": if( is_local ){ return loc_RaceRougeF; } else { return rem_RaceRougeF; }
			default : if( is_local ){ return loc_RaceRougeF; } else { return rem_RaceRougeF; }
			}
		}

		return loc_RaceRougeM;
	}

	// Create Local Avatar from DB data
	private void CreateLocalPlayer( string db_avG , string av_typ )
	{
		Transform av = get_Avatar ( db_avG , av_typ , true ) ;

		// With no prefab assigned, nothing is created and the initial scene is not loaded.
		if (av != null) {
			Transform player = Instantiate (av, localplayer.transform.position, Quaternion.identity);
			player.transform.parent = localplayer.transform;
			//on charge la scene initiale maintenant que le joueur a ete cree
			GameObject load_scene_init = GameObject.Find ("LoadSceneInit");
			// The initial scene loads only now, after the avatar is parented under LocalPlayer.
			if (load_scene_init) {
				load_scene_init.GetComponent<InitLoadScene> ().charger_scene_initiale ();
			}
		}
	}

	/// <summary>
	/// Instantiates the local prefab at a given position and rotation (t, u, v, w as quaternion x,
	/// y, z, w), with no parent; returns null when the prefab is missing.
	/// </summary>
	public Transform CreateLocalFormal( string db_avG , string av_typ, float x , float y, float z , float t, float u, float v, float w )
	{
		Transform av = get_Avatar ( db_avG , av_typ , true ) ;
		Transform avFormal = null ;
		if (av != null) {
			avFormal = Instantiate (av, new Vector3 (x,y,z), new Quaternion (t,u,v,w));
		}
		return avFormal;
	}

	public void SpawnLocalPlayer(){
		//1. on verifie que l'on est bien dans la scene concernee par le spawn des joueurs
		GameObject parents_spawnpoints = GameObject.Find ( "SpawnPointsGroups_monoScene" ) ;
		// Only scenes holding SpawnPointsGroups_monoScene place the player; elsewhere nothing
		// moves.
		if (parents_spawnpoints != null) {
			
			init_spawn_points();
			
			//2. 
			int rand;
			Transform spawnpoint = null;
			bool is_maybe_a_vehicule = false ; //condition existe dans monoplayer et multi

			GameObject veh_linked = VehiculeSeatController.vehicule_linked_to_player ;

			if (veh_linked != null) {
				VesselControllerScript vsc = veh_linked.GetComponent<VesselControllerScript>();
				if (vsc != null ) {
					is_maybe_a_vehicule = true;
				}
			} else {
				GameObject monture = VehiculeSeatController.vehicule_linked_to_player;
				if (monture != null ) {
					SpellController sp_ctrlr = GetComponent<SpellController>();
					Spell_monture spmount = sp_ctrlr.liste_montures.get_Spell_monture( monture.name ) ;
					if( spmount == null ){ spmount = sp_ctrlr.liste_montures_nominatives.get_Spell_monture( monture.name )  ;}
					
					if( spmount.is_a_vessel ){
						is_maybe_a_vehicule = true;
					}
				}
			}
			
			// A vessel goes to the arrival point named nom_arrivee_vessel, or to the unit spawn if
			// the scene has none.
			if (is_maybe_a_vehicule) {
				GameObject arriveeVessel = GameObject.Find (nom_arrivee_vessel);
				if (arriveeVessel == null) {
					spawnpoint = spawnPoint1;
				}else{
					spawnpoint = arriveeVessel.transform;
				}
			}


			string result_AvatarType = StaticSwitches.avatarType ;
			// Otherwise the type letter picks a group and a random sphere in it: with 3 spheres,
			// Next(3) gives index 0, 1 or 2. An empty group gives Next(0) = 0 and the indexing
			// throws.
			if (spawnpoint == null) {
				if ( result_AvatarType == "A") {
					spawnpoint = spawnPoint1;
				} else if ( result_AvatarType == "B") {              
					rand = spawnPoints2.Length;
					spawnpoint = spawnPoints2[random.Next(rand)];
				} else if ( result_AvatarType == "C") {
					rand = spawnPoints3.Length;
					spawnpoint = spawnPoints3[random.Next(rand)];
				} else if ( result_AvatarType == "D") {
					rand = spawnPoints4.Length;
					spawnpoint = spawnPoints4[random.Next(rand)];
				} else if ( result_AvatarType == "E") {
					rand = spawnPoints5.Length;
					spawnpoint = spawnPoints5[random.Next(rand)];
				}
			}

			//on met le joueur sur le spawn
			//si il a un parent : alors on déplace le parent
			if (veh_linked != null) {
				// When the local player is inside the linked vehicle, the vehicle is moved and
				// carries the player; the sender starts on whichever object moved.
				if( localplayer.transform.IsChildOf(veh_linked.transform) ){
					veh_linked.transform.position = spawnpoint.transform.position;
					veh_linked.transform.rotation = spawnpoint.transform.rotation;
					veh_linked.GetComponent<NetworkTransformSender>().StartSending();
				}else{
					localplayer.transform.position = spawnpoint.transform.position;
					localplayer.transform.rotation = spawnpoint.transform.rotation;
					localplayer.GetComponent<NetworkTransformSender>().StartSending();
				}
			} else {
				localplayer.transform.position = spawnpoint.transform.position;
				localplayer.transform.rotation = spawnpoint.transform.rotation;
				localplayer.GetComponent<NetworkTransformSender>().StartSending();
			}

			//pour demander aux player remotes , de donner leurs transforms immediatement
			NetworkController ntwk_ctrrl_scr = GetComponent<NetworkController>() ;
			// Sent after the move, so the others receive the spawn position.
			ntwk_ctrrl_scr.ForceSendTransform() ;

		}	
	}

	/// <summary>
	/// Moves the vessel holding the named pilot, found through its parents, so its seats move with
	/// it; a pilot outside a vessel is moved alone. The pilot is found by object name.
	/// </summary>
	public void SpawnPiloteVessel( string nom_pilote ){

		init_spawn_points();
		
		Transform spawnpoint ;
		GameObject arriveeVessel = GameObject.Find ( nom_arrivee_vessel );
		if (arriveeVessel == null) {
			spawnpoint = spawnPoint1;
		}else{
			spawnpoint = arriveeVessel.transform;
		}

		GameObject pilot = GameObject.Find ( nom_pilote );
		if (pilot) {
			Transform veh_transform = Tools_modele.findInParents_Component(pilot.transform, "VesselControllerScript");
			if( veh_transform != null ){
				veh_transform.position = spawnpoint.transform.position;
				veh_transform.rotation = spawnpoint.transform.rotation;
			}else{
				pilot.transform.position = spawnpoint.transform.position;
				pilot.transform.rotation = spawnpoint.transform.rotation;
			}
		}

	}

	
	
	//get list of remote player in room in multiplayer
	public void SpawnRemotePlayersWithSpells()
	{
		// Reset before each listing, so the end-of-listing setup runs once more for the new room.
		remotePlayerCount = 0;
		all_remotes_instancies = false;
		ISFSObject dataObj = new SFSObject();
		//la partie extensions utilisée côté serveur
		dataObj.PutUtfString(  "cmd" , "ListRmPlSpObe"  ); //envoi de la chaine de caractère ListRmPlSpObe , liste des joueurs distants
		smartFox.Send( new ExtensionRequest("ListRmPlSpObe", dataObj) );
	}
	
	private void CheckRemotePlayer(User user)
	{
		string UserName = user.Name;
		if (!UserName.Equals(string.Empty) &&  user != smartFox.MySelf )	//on exclut les personnes en anonymous et notre propre joueur
		{
			GetRemoteAndSpells( user );
		}
	}
	
	
	private void RetrieveDataFromDB( User user )
	{
		int Userid = user.Id;
		
		ISFSObject dataObj = new SFSObject();
		dataObj.PutUtfString(  "cmd" , "RmDa"  );
		dataObj.PutInt("Remid" , Userid);
		smartFox.Send( new ExtensionRequest("RmDa", dataObj) );
		
	}
	
	private void GetRemoteAndSpells( User user)
	{
		int Userid = user.Id;
		
		ISFSObject dataObj = new SFSObject();
		dataObj.PutUtfString(  "cmd" , "RmPlSpObe"  );
		dataObj.PutInt("Remid" , Userid);
		smartFox.Send( new ExtensionRequest("RmPlSpObe", dataObj) );
		
	}
	
	/// <summary>
	/// Response of the extensions cmd (bdd sql)
	/// </summary>
	/// <param name="evt"></param>
	private void OnExtensionResponse(BaseEvent evt)
	{
		// SmartFox puts the command name under "cmd" and its data under "params".
		string cmd = (string) evt.Params[ "cmd" ];
		ISFSObject dataObject = (SFSObject) evt.Params[ "params" ];
		
		//cas:retrieve local player data
		if (cmd == "AvDa") 
		{
			
			//on attribue a notre user les List 
			string av_genre  = dataObject.GetUtfString("GENDER");
			string av_typ = dataObject.GetUtfString("AV_TYP");
			
			//on met à jour notre list depuis la db : pas de rpc donc on attend que les transforms soient settées (update CharacterController)
			if( ! Local_Avatar_instancie ){
				CreateLocalPlayer(av_genre, av_typ);
				Local_Avatar_instancie = true;	
			}

			
		} 
		else if ((cmd == "RmPl") ) //GetRmPlSpObe
		{ 
			
			string rem_UnitName  = dataObject.GetUtfString("USERNAME");
			string rem_av_typ = dataObject.GetUtfString("AV_TYP");
			string rem_db_avG = dataObject.GetUtfString("GENDER") ;
			string lastAnim = dataObject.GetUtfString("LAST_ANIM");
			
			int rem_UnitId = dataObject.GetInt("SFS_ID") ; //ses propriétés dans SmartFox
			
			int Nb_RmPl = dataObject.GetInt("Nb_RmPl"); //le nombre total de joueurs dans la room a ete envoyee par le script serveur lui meme

			// Remotes in a vessel in translation are not spawned here, but are still counted
			// below.
			if( ! VessCtrler.is_remote_passenger_of_vesselInTranslation( rem_UnitId ) && !VessCtrler.is_remote_pilot_of_vesselInTranslation( rem_UnitId )){
				SpawnRemotePlayer( rem_UnitId,  rem_db_avG,  rem_av_typ, rem_UnitName );
			}
			
			// Every RmPl counts, spawned or not; with Nb_RmPl = 3 the third response runs the
			// vessel setup, once per listing.
			remotePlayerCount ++ ;
			if (remotePlayerCount == Nb_RmPl && !all_remotes_instancies  ) //pour le cas ou le jpueur local arrive dans un champ de joueur déja cree
			{
				all_remotes_instancies = true;
				//on lance la fin des init :
				GetComponent<VesselController>().Get_VesselsPerso_Scene();		//avant a switcher du monoplayer au multi : sinon il cherche des vessels en mono
				GetComponent<VesselController>().CheckExistingVesselsPassengers();	
			}
				
			
		}	
		else if ((cmd == "RmDa")) 
		{
			string rem_av_typ = dataObject.GetUtfString("AV_TYP");
			string rem_db_avG = dataObject.GetUtfString("GENDER");
			int rem_UnitId = dataObject.GetInt("SFS_ID"); //ses propriétés dans SmartFox
			string rem_UnitName  = dataObject.GetUtfString("USERNAME");
			// RmDa handles a single remote and leaves the listing count alone.
			string lastAnim = "idle";
			

			//si le remote n est pas le pilote d un vaisseau en translation
			if( !VessCtrler.is_remote_pilot_of_vesselInTranslation(  rem_UnitId ) && ! VessCtrler.is_remote_passenger_of_vesselInTranslation( rem_UnitId ) ){
				SpawnRemotePlayer( rem_UnitId,  rem_db_avG,  rem_av_typ, rem_UnitName );
			}
	
			
		}
		else if (cmd == "NoRm" ) 
		{
			// No remote players: the vessel lookup runs directly and
			// CheckExistingVesselsPassengers is not called.
			GetComponent<VesselController>().Get_VesselsPerso_Scene();	
		}
		
	}
	
	//instantiation data
	private void SpawnRemotePlayer( int rem_UnitId, string rem_db_avG,  string rem_av_typ , string rem_UnitName)
	{
		//1. on checke que le player avec cet id n 'est pas encore instantié
		string find_player = "remote_" + rem_UnitId ;
		// The name "remote_<id>" is the avatar's identity: user 42 gives "remote_42", and an
		// existing one is never created twice.
		GameObject displayobj = GameObject.Find( find_player );
		if (displayobj == null) {

			//2. on fait l instanciation (et ne pas oublier le name !)
			Transform ava = get_Avatar ( rem_db_avG , rem_av_typ , false ) ;

			// Created at -10000 on each axis; ForceRemotePlayerToSendTransform then asks that user
			// to send its transform.
			Transform remote = Instantiate (ava, new Vector3(-10000f, -10000f, -10000f),  Quaternion.identity);
			remote.name = "remote_" + rem_UnitId;
			remote.GetComponent<NetworkTransformReceiver>().StartReceiving();

			remote.GetComponent<Profil_avatar>().SetAvatarName( rem_UnitName );	//pouvoir afficher le nom au dessus de l avatar
			
			//on force le joueur actif a tout envoyer (c est le principe du forced)
			GetComponent<NetworkController>().ForceRemotePlayerToSendTransform( rem_UnitId );

			
		}
	}
	
	//actions succedant a un user enter room
	public void UserEnterRoom( User user )
	{
		CheckRemotePlayer(user); //pour récup les datas du joueur depuis la bdd et les infos des spells (nom monture etc)
	}
	
	//actions succedant a un user leave room
	public void UserLeaveRoom( int userid )
	{

		// A user with no avatar in the scene is ignored.
		GameObject playerAvatar = GameObject.Find( "remote_" + userid );
		//si les remote sont pas initalisés, on capte le signal
		if( playerAvatar != null ){
						
			//si le local player vient de quitter la room : on doit remettre ses pdvs a leur position à partir des données liées au pdv, la destruction est normale
			//dans tous les cas ou le local player est dans un pdv en translation , les pdvs sont recrees carement 
			if(( VessCtrler.is_remote_passenger_of_vesselInTranslation( userid ) && ( VessCtrler.is_local_player_passenger_of_vesselInTranslation() || VessCtrler.is_local_player_pilot_of_vesselInTranslation() ) )
			   || ( VessCtrler.is_remote_pilot_of_vesselInTranslation(userid) && VessCtrler.is_local_player_passenger_of_vesselInTranslation() )
			){
				// Reached when this user and the local player share a vessel in translation: the
				// avatar is removed only when the order does not come from the pilot and no scene
				// is loading.
				MultiSceneControler msc_sc = GetComponent<MultiSceneControler>();
				//on ignore si l'envoi d'orders est initie par le pilot du vaisseau : sinon pb lors du changement de scene
				if( ! msc_sc.is_order_from_pilot_vessel() && ! msc_sc.is_scene_en_chargement() ){

					VesselControllerScript vessctrlscrpt = VessCtrler.get_vessctrlescript_remote_pilot_or_passenger_of_vessel( userid ) ;
					if (vessctrlscrpt != null) {
						detruire_remote_passager_ou_pilote_vessel( userid );
					}
				}

			} else {
				VesselControllerScript vessctrlscrpt = VessCtrler.get_vessctrlescript_remote_pilot_or_passenger_of_vessel( userid ) ;
				if (vessctrlscrpt != null) {
					detruire_remote_passager_ou_pilote_vessel( userid );
				} else {
					//si le joueur quitte la room et ne faisait pas parti d'un vehicule, on rejoue la sequence normale de destruction :
					GameObject findvehicule = Tools_modele.findInParents_ContainInTags ( playerAvatar , new string[] { "myVehicule" , "Vessel" } ) ;
					// The avatar's vehicle, found through parents tagged myVehicule or Vessel, is
					// destroyed with the avatar inside it.
					if( findvehicule != null ){
						DestroyImmediate( findvehicule );
					}else{	
						//si cela ne faisait pas parti d'un vaisseau , on detruit juste l avatar userid
						DestroyImmediate( playerAvatar );
					}
				}
			}
			
		}//display null
		
		
	}
	
	private void detruire_remote_passager_ou_pilote_vessel ( int userid ) {

		GameObject playerAvatar = GameObject.Find( "remote_" + userid );
		
		if (playerAvatar != null) {
			// Callers first check that the user belongs to a vessel, so this is not null. A
			// leaving pilot of a great flyship is only detached and removed; for other vessels
			// every seated player is detached before the vessel goes.
			VesselControllerScript vessctrlscrpt = VessCtrler.get_vessctrlescript_remote_pilot_or_passenger_of_vessel (userid);

			//si le pilote du véhicule se barre : on vire et on DPOP TOUT 
			if( vessctrlscrpt.is_remote_pilot(userid) ){

				if( vessctrlscrpt.is_great_flyship ){
					//on détache le joueur s'il l'est
					vessctrlscrpt.Decrocher_remote ( userid );
					//on détruit ses infos dans la scène multijoueur :
					DestroyImmediate( playerAvatar );
					
				}else{

					//on détache tous les joueurs sieges et on les spawn
					//on arrete la destruction de l'avatar userid pour ne pas faire foirer la boucle foreach , on conserve l avatar pour garder le userid quitte en detachant les pl 
					//et on fait de même pour le véhicule
					vessctrlscrpt.detacher_joueurs_sieges_vesseldestroyed ( false , false );
					
					//on vire le véhicule ainsi que le joueur (mais avant il faut le decrocher sinon il va se faire destruct serveur immediatemennt)
					//cas particulier du joueur enfant d'un vaisseau , on vire juste le joueur
					if( vessctrlscrpt.vehicule_enfant_du_player ){
						DestroyImmediate( playerAvatar );
					}else{
						DestroyImmediate( vessctrlscrpt.vessel );
					}
					
				}

			} else { //si le quitter n'est ni le pilote d'un vaisseau, ni son véhicule, alors on detruit juste le remote 
				
				vessctrlscrpt.Decrocher_remote( userid );
				
				//on detruit l avatar qui a quitté la room
				DestroyImmediate( playerAvatar );
				
			}
			
		}
	}
	
	
	/******* shared functions ************/

	private Transform[] get_spheres_in_spawngroup ( Transform spawngroup) {
		
		// Two passes, count then fill, so the array has exactly one slot per sphere.
		// GetComponentsInChildren includes the group itself and skips inactive children.
		int nb_extra = 0;
		foreach (Transform tr in spawngroup.GetComponentsInChildren<Transform>() ) {
			
			if (tr.name.Equals ("Sphere")) {
				nb_extra ++;
			}
		}
		
		Transform[] spawnpoints_extra = new Transform[nb_extra];
		
		nb_extra = 0;
		foreach (Transform tr in spawngroup.GetComponentsInChildren<Transform>() ) {
			
			if (tr.name.Equals ("Sphere")) {
				spawnpoints_extra[nb_extra] = tr;
				nb_extra ++;
			}
		}

		return spawnpoints_extra;
	}

	/// <summary>
	/// Returns the first "Sphere" in hierarchy order, or null if there is none.
	/// </summary>
	private Transform get_sphere_in_spawnpoint ( Transform spawngroup) {			
		foreach (Transform tr in spawngroup.GetComponentsInChildren<Transform>() ) {
			if (tr.name.Equals ("Sphere")) {
				return tr;
			}
		}
		
		return null;
	}

}

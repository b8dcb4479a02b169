/*
 * Holds one spell list per avatar variant and picks the one matching a level code, a gender and a
 * type. The local-player entry point reads those three values from StaticSwitches, resolves the
 * list through get_liste_spells_perso, and returns the names in that list.
 */
using UnityEngine;

[System.Serializable]
public class Spells_perso_avatar
{
    [Header("    Unitor")]
    public Liste_Spell_perso_avatar ListeSpells_unitaryM;

    [Header("    RaceBlanche")]
    public Liste_Spell_perso_avatar ListeSpells_RaceBlancheM;
    public Liste_Spell_perso_avatar ListeSpells_RaceBlancheF;

    [Header("    RaceJaune")]
    public Liste_Spell_perso_avatar ListeSpells_RaceJauneM;
    public Liste_Spell_perso_avatar ListeSpells_RaceJauneF;

    [Header("    RaceNoire")]
    public Liste_Spell_perso_avatar ListeSpells_RaceNoireM;
    public Liste_Spell_perso_avatar ListeSpells_RaceNoireF;

    [Header("    RaceRouge")]
    public Liste_Spell_perso_avatar ListeSpells_RaceRougeM;
    public Liste_Spell_perso_avatar ListeSpells_RaceRougeF;


    public string[] get_liste_noms_spells_perso_localplayer()
    {
        string genre = StaticSwitches.avatarGenre;
        string hierarchie = StaticSwitches.avatarType;
        string levelCode = StaticSwitches.levelCode;
        string[] liste_noms = get_list_nom_spells_perso(genre, hierarchie, levelCode);
        return liste_noms;
    }

    private string[] get_list_nom_spells_perso(string genre, string hierarchie, string levelcode)
    {
        Liste_Spell_perso_avatar spell_perso_avatar = get_liste_spells_perso(genre, hierarchie, levelcode);
        // The chosen list needs an initialised liste_spells_perso array, since
        // get_liste_noms_spells sizes its result from that array's Length.
        string[] liste_noms = spell_perso_avatar.get_liste_noms_spells();
        return liste_noms;
    }

    /// <summary>
    /// Selection order is level code first, then genre, then hierarchie; level code 111111 returns
    /// the Unitor list whatever the other two are. For example, genre F with hierarchie C gives
    /// ListeSpells_RaceJauneF. Genre F with hierarchie A gives ListeSpells_unitaryM, because there
    /// is a single Unitor list shared by both genres.
    /// </summary>
    public Liste_Spell_perso_avatar get_liste_spells_perso(string genre, string hierarchie, string levelcode)
    {
        if(levelcode.Equals("111111"))
        {
            return ListeSpells_unitaryM;
        }
        switch (genre)
        {
            case "M":
                switch (hierarchie)
                {
                    case "A":
                        return ListeSpells_unitaryM;
                    case "B":
                        return ListeSpells_RaceBlancheM;
                    case "C":
                        return ListeSpells_RaceJauneM;
                    case "D":
                        return ListeSpells_RaceNoireM;
                    case "E":
                        return ListeSpells_RaceRougeM;
                    // An unrecognised type for genre M falls back to the RaceBlanche male list.
                    default:
                        return ListeSpells_RaceBlancheM;
                }
            case "F":
                switch (hierarchie)
                {
                    case "A":
                        return ListeSpells_unitaryM;
                    case "B":
                        return ListeSpells_RaceBlancheF;
                    case "C":
                        return ListeSpells_RaceJauneF;
                    case "D":
                        return ListeSpells_RaceNoireF;
                    case "E":
                        return ListeSpells_RaceRougeF;
                    // An unrecognised type for genre F falls back to the RaceBlanche female list.
                    default:
                        return ListeSpells_RaceBlancheF;
                }
        }
        // Any genre other than M or F, such as X, falls back to ListeSpells_RaceBlancheM.
        return ListeSpells_RaceBlancheM;
    }
}

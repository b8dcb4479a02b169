/*
 * Describes one named outfit as a set of avatar variants: one variant shared by both genres, plus
 * a female and a male variant for each of four other groups. The class picks the variant that
 * matches a player's genre and hierarchy codes.
 */
using UnityEngine;

/// <summary>
/// Marking the class serializable lets Unity save its fields and show them in the inspector.
/// </summary>
[System.Serializable]
public class Costume
{
    public string nom;
    public Costume_avatar costume_unitor;
    public Costume_avatar costume_race_blanche_F;
    public Costume_avatar costume_race_blanche_H;
    public Costume_avatar costume_race_jaune_F;
    public Costume_avatar costume_race_jaune_H;
    public Costume_avatar costume_race_noire_F;
    public Costume_avatar costume_race_noire_H;
    public Costume_avatar costume_race_rouge_F;
    public Costume_avatar costume_race_rouge_H;

    // fct qui renvoie le bon costume selon genre et hierarchie
    public Costume_avatar get_costume_player(string genre, string hierarchie)
    {
        // The method returns null when genre is not "M" or "F", or when hierarchie is not "A" to
        // "E". Matching is exact and case-sensitive, so "m" also gives null.
        Costume_avatar avatar = null;
        switch (genre)
        {
            case ("M"):
                switch (hierarchie)
                {
                    // Hierarchy "A" returns the same costume_unitor for both genres.
                    case ("A"):
                        avatar = costume_unitor;
                        break;
                    case ("B"):
                        avatar = costume_race_blanche_H;
                        break;
                    case ("C"):
                        avatar = costume_race_jaune_H;
                        break;
                    case ("D"):
                        avatar = costume_race_noire_H;
                        break;
                    case ("E"):
                        avatar = costume_race_rouge_H;
                        break;
                }
                break;
            case ("F"):
                switch (hierarchie)
                {
                    case ("A"):
                        avatar = costume_unitor;
                        break;
                    case ("B"):
                        avatar = costume_race_blanche_F;
                        break;
                    // For example, genre "F" and hierarchie "C" return costume_race_jaune_F.
                    case ("C"):
                        avatar = costume_race_jaune_F;
                        break;
                    case ("D"):
                        avatar = costume_race_noire_F;
                        break;
                    case ("E"):
                        avatar = costume_race_rouge_F;
                        break;
                }
                break;
        }
        return avatar;
    }
}

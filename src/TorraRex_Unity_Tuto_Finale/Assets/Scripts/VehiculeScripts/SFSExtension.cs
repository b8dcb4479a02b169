// Cles des reponses d'extension SmartFox : la commande et ses parametres
public static class SFSExtension
{
    public const string MESSAGE_TYPE = "cmd";
    public const string MESSAGE_DATA = "params";
}

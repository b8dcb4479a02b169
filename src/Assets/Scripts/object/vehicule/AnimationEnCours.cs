// Animation permanente en cours sur un vehicule : son nom et son numero
public class AnimationEnCours
{
	public string nom;
	public float no;

	public AnimationEnCours (string nom, float no)
	{
		this.nom = nom;
		this.no = no;
	}
}

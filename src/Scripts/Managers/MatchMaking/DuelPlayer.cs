/*
 * Carries one duel participant's name, multiplier, rating, mu and sigma, plus a Photon hashtable.
 * The constructor does not set score, so it starts at 0.
 */
using ExitGames.Client.Photon;

public class DuelPlayer
{
    public string name;
    public float multiplier;
    public int rating;
    public float mu;
    public float sigma;
    public int score;
    public Hashtable hashTable;

    public DuelPlayer(string name, float multiplier, int rating, float mu, float sigma, Hashtable hashTable)
    {
        this.name = name;
        this.multiplier = multiplier;
        this.rating = rating;
        this.mu = mu;
        this.sigma = sigma;
        this.hashTable = hashTable;
    }
}

using UnityEngine;

/// <summary>
/// Keeps the outfit worn (ClothesNumb) and the one before it (ClothesNumbEd), as saved in
/// PlayerPrefs "Clothes" and "ClothesEd", and dresses the player in it.
/// </summary>
public class Public : MonoBehaviour
{
    public int ClothesNumb;
    public int ClothesNumbEd;

    void Awake()
    {
        ClothesNumb = PlayerPrefs.GetInt("Clothes");
        ClothesNumbEd = PlayerPrefs.GetInt("ClothesEd");
    }

    public void ChangeClothes()
    {
        GameObject.FindWithTag("Player").GetComponent<Animator>().SetInteger("Clothes", ClothesNumb);
    }
}

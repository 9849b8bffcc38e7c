/*
 * Shows on a TV the screen that matches the card placed in the game machine, and starts that
 * card's level. GameCard and GameScream are parallel lists: a card at index i under
 * GameMachinPoint puts GameScream[i] under GameTvPoint. Every other screen is parked under
 * BoxPoint. StartGame loads "Loading" with Globe.loadName "_" plus the index plus 1, so the third
 * card gives "_3".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class Story_Home : MonoBehaviour
{
    public GameObject BoxPoint;
    public GameObject GameTvPoint;
    public GameObject GameMachinPoint;
    public GameObject GameStart;
    public CameraScr CS;
    public List<GameObject> GameCard;
    public List<GameObject> GameScream;
    // Start is called before the first frame update
    void Start()
    {
        CS.bt = true;
    }

    // Update is called once per frame
    void Update()
    {
        TvShow();
        StartGame();
    }
    void TvShow()
    {
        if (GameMachinPoint.transform.childCount > 0)
           {
            if(GameTvPoint.transform.childCount <= 0)
            {
                GameScream[GameCard.IndexOf(GameMachinPoint.transform.GetChild(0).gameObject)].transform.position = GameTvPoint.transform.position;
                GameScream[GameCard.IndexOf(GameMachinPoint.transform.GetChild(0).gameObject)].transform.parent = GameTvPoint.transform;
            }
            else if (GameCard.IndexOf(GameMachinPoint.transform.GetChild(0).gameObject) != GameScream.IndexOf(GameTvPoint.transform.GetChild(0).gameObject))
            {
                foreach (GameObject obj in GameScream)
                {
                    obj.transform.position = BoxPoint.transform.position;
                    obj.transform.parent = BoxPoint.transform;
                }
                GameScream[GameCard.IndexOf(GameMachinPoint.transform.GetChild(0).gameObject)].transform.position = GameTvPoint.transform.position;
                GameScream[GameCard.IndexOf(GameMachinPoint.transform.GetChild(0).gameObject)].transform.parent = GameTvPoint.transform;
            }
        }
        else
        {
            foreach(GameObject obj in GameScream)
            {
                obj.transform.position = BoxPoint.transform.position;
                obj.transform.parent = BoxPoint.transform;
            }
        }
    }
    void StartGame()
    {
        // This runs every frame while Sign is 1, and only if a card is actually in the machine.
        if (GameStart.GetComponent<Trigger>().Sign == 1)
        {
            print(1);
            if (GameCard.Count > 0 && GameMachinPoint.transform.childCount > 0)
            {
                    Globe.loadName =  "_" + (GameCard.IndexOf(GameMachinPoint.transform.GetChild(0).gameObject) + 1);
                SceneManager.LoadScene("Loading");
            }
        }
    }
}

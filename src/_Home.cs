/*
 * Each left click advances counter a, and Update sets the text of the page for the new value. At 4
 * it sets Globe.loadName and loads the Loading scene. Start stores 1 under the key "_1" in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class _Home : MonoBehaviour
{
    public Text text;
    public int a;
    public GameObject Voice;
    void Start()
    {
        PlayerPrefs.SetInt("_1", 1);
    }
    void Update()
    {
        if (a==1)
        {
            // The page text is reassigned every frame, not only on a click.
            text.text = "说了这么多，实际上我是想说，很谢谢水友的支持，在做第一款诡居小镇的时候是出于兴趣，当时技术不行，七搞八搞的把游戏做出来，实际上我自己也是不怎么满意的，在后来开始做这个重置版本，意识到了，我技术还是很烂。。。。。。\n\n好了不说俏皮话了~这个重制版在我还没想出怎么盈利前会一直是免费的。大家要是支持的话，可以把游戏文件留着，我不定期更新哦，等以后团队作战的话说不定更新就稳定了。。。。。。\n\n大家要是有什么意见或建议的话可以发邮箱或私信给我。联系方式下一页。";
        }
        else if(a==2)
        {
            text.text = "QQ邮箱：author@mail.example\n\nB站ID：示例作者\n\n没有微博\n\n很少用微信";
        }
        else if(a==3)
        {
            text.text = "如果你再点一下就会重新开始游戏了！";
        }
        else if(a==4)
        {
            Globe.loadName = "_1";
            SceneManager.LoadScene("Loading");
        }
        if (Input.GetMouseButtonDown(0))
        {
            a = a + 1;
            if (Voice != null)
            {
                // Each click spawns the Voice prefab and removes it after two seconds.
                GameObject voice = Instantiate(Voice, transform.position, Quaternion.identity);
                Destroy(voice, 2f);
            }
        }
    }
}

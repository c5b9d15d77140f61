/*
 * In Awake, takes the selected ball from the GameManager found by tag, puts its sprite on the menu
 * ball, plays its trail and stops the rest, the same setup SelectBall does after a choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingUpMenuBallSprite : MonoBehaviour
{
    private GameManager gameManagerScript;

    public GameObject menuBall;
    public Sprite[] ballsSprites;
    public ParticleSystem[] trailParticles;

    private void Awake()
    {
        gameManagerScript = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        menuBall.GetComponent<SpriteRenderer>().sprite = ballsSprites[gameManagerScript.GetBallSelectedIndex()];

        for (int i = 0; i < trailParticles.Length; i++)
        {
            if (i == gameManagerScript.GetBallSelectedIndex())
            {
                trailParticles[i].Play();
            }
            else
            {
                trailParticles[i].Stop();
            }
        }
    }
}

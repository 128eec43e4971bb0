/*
 * Places an off-screen pointer arrow for each tracked player. Arrow i follows Players[i], and
 * arrows beyond the list, for dead players, or for players on screen are hidden. Each frame the
 * player's screen point is joined to the screen center, and the arrow goes where that line crosses
 * the screen edge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NaviUI : MonoBehaviour
{
    public enum DirTarget
    {
        DirTop,
        DirBottom,
        DirLeft,
        DirRight
    }

    public Image[] Arrows;
    public List<Player> Players;

    Vector2 ScreenCenter;

    private void Awake() 
    {
        // The center is computed once here, so a later change in screen size is not reflected.
        ScreenCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < Arrows.Length; i++)
        {
            if (Players.Count > i)
            {
                Player player = Players[i];
                if (player.BallController.isDead)
                {   
                    Arrows[i].gameObject.SetActive(false);
                    continue;
                }
                
                Vector3 pos = Singleton<CameraController>.Instance.MainCamera.WorldToScreenPoint(player.transform.position);
                Vector2 intersection;
                // A result of None means no crossing with the screen edge was found, which hides
                // the arrow.
                IntersectDir dir = UtilFunc.IntersectRect(ScreenCenter, new Vector2(pos.x, pos.y), 0, 0, Screen.width, Screen.height, out intersection);
                if (dir == IntersectDir.None)
                {
                    Arrows[i].gameObject.SetActive(false);
                }
                else
                {
                    // The arrow is pushed 50 units inward from the edge it crossed. For example,
                    // Bottom gives an offset of (0, 50) and Right gives (-50, 0).
                    Vector2 fixtedPos = new Vector2(50, 50);
                    if (dir == IntersectDir.Bottom)
                        fixtedPos.Set(0, 50);
                    else if (dir == IntersectDir.Top)
                        fixtedPos.Set(0, -50);
                    else if (dir == IntersectDir.Right)
                        fixtedPos.Set(-50, 0);
                    else
                        fixtedPos.Set(50, 0);
                    
                    // The screen-pixel intersection is scaled by the UI resolution ratio before
                    // the inward offset is added.
                    Arrows[i].rectTransform.anchoredPosition = intersection * Singleton<UIManagers>.Instance.FixResoutionRation + fixtedPos;
                    Arrows[i].gameObject.SetActive(true);
                }
            }
            else
            {
                Arrows[i].gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Displays one player's nick, lane skill text and lane icon. SetData overwrites all three, and
 * Chosen_teams_UI calls it for each block.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlayerBlock : MonoBehaviour
{
    [Header("Player block data")]
    [SerializeField] private TMP_Text nick;
    [SerializeField] private TMP_Text lane_skill;
    [SerializeField] private Image lane_icon;

    public void SetData(string nick_, string lane_skill_, Sprite lane_icon_)
    {
        nick.text = nick_;
        lane_skill.text = lane_skill_;
        lane_icon.sprite = lane_icon_;
    }

}

/*
 * Stores one icon sprite per lane, which Chosen_teams_UI passes to each player block, and a list
 * of skill point sprites.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewPlayerBlockGraphic_SO", menuName = "Scriptable Objects/PLayer Block Graphic")]
public class PlayerBlockGraphic_SO : ScriptableObject
{
    [Header("Lane Icons")]
    public Sprite top_icon;
    public Sprite jungle_icon;
    public Sprite mid_icon;
    public Sprite adc_icon;
    public Sprite supp_icon;

    [Header("Skill points icons")]
    public List<Sprite> skill_points_list;
    
}

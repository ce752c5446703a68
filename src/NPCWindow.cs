/*
 * Window variant tagged with the npcwindow style and no added behaviour.
 */
using UnityEngine;

[Style("npcwindow")]
public class NPCWindow : GKWindow {
}

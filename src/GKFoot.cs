/*
 * Footer part with no behaviour beyond what GKUI provides.
 */
using UnityEngine;

public class GKFoot : GKUI {
}

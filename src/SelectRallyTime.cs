/*
 * Empty content registered as select_rally_time, with its mediator attached through attributes.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;

[ContentID("select_rally_time")]
[Register(typeof(SelectRallyTimeMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SelectRallyTime : GKContent 
{

}

/*
 * Binds the generic mouse event to CaietButton, so handlers receive the button as target.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface;

public class CaietButtonMouseEvent : GenericMouseEvent<CaietButton>
{

}

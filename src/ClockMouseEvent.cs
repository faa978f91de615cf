/*
 * Supplies mouse events typed by Clock, so ClockGame's handler receives the clicked Clock itself.
 */
using UnityEngine;
using EduUtils.Events;

public class ClockMouseEvent : GenericMouseEvent<Clock> {

}

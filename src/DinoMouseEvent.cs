/*
 * Mouse event component whose handlers receive the clicked DinoCell.
 */
using UnityEngine;
using EduUtils.Events;

public class DinoMouseEvent : GenericMouseEvent<DinoCell>
{
}

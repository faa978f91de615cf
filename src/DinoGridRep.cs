/*
 * Binds the generic grid to DinoCell cells stored in DinoCellArray.
 */
using UnityEngine;
using EduUtils.Common;
using EduUtils.GameUtil;

public class DinoGridRep : GridRepGenereic<DinoCell, DinoCellArray> { }

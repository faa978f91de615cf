/*
 * Runs a choice point between vehicle stages. Each ObjectSequence button shows a random child, and
 * pressing the one whose index equals goodIndex removes the current vehicle. It then pans the
 * camera to nextVehicle and makes that vehicle current. Init must be called with the
 * TransportController before clicks are handled; a final garage ends the game instead.
 */
using UnityEngine;
using EduUtils;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using DG.Tweening;
using System.Collections.Generic;
public class Garage : CaietMainGameScript
{
	public ObjectSequence[] buttons;
    public Vehicle nextVehicle;
	public bool canClick = false;

    public int goodIndex = 0;
    private TransportController controler;

    public bool isFinal = false;

    List<ObjectSequence> badClicked;
    public void Start(){
        generateButtons();
    }
	public void Init(TransportController controler){
        //init bad clicked;
        if (!isFinal )
        {
            badClicked = new List<ObjectSequence>();
            canClick = true;
            this.controler = controler;

        }
        else
        {
            Debug.Log("End game good!");
            canClick = false;
            die(1);
        }
    }

    void generateButtons()
    {
        
        // Draws from 1 to the first button's child count, and 1 is subtracted to get a zero-based
        // child index for each button.
        Randomizer rnd = new Randomizer(1, buttons[0].children.Length, true);
        badClicked = new List<ObjectSequence>();
        foreach (var obj in buttons)
        {
            obj.setCurrentChildIndex(rnd.getRandom(false) - 1);
            obj.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += Garage_MouseEvent;
        }
    }

    private void Garage_MouseEvent(ObjectSequence target, MouseEventType type)
    {

        if (type == MouseEventType.DOWN && canClick)
        {
            if (target.CurrentChildIndex == goodIndex)
            {
                Debug.Log("good click!");
                controler.destroyCurrent();
                // The camera's x lands at nextVehicle's x plus its cameraXOffset, keeping the
                // current y and z = -10.
                Vector3 targetPos = new Vector3(nextVehicle.transform.position.x + nextVehicle.cameraXOffset, controler.mainCamera.transform.position.y, -10);
                controler.mainCamera.transform.DOMove(targetPos, 1.5f, false).SetEase(Ease.Linear).OnComplete(doneCamMove);

            }
            else
            {
                // A wrong button plays the bad sound only on its first press; Init recreates the
                // list for a new stage.
                if (!badClicked.Contains(target))
                {
                    controler.playBadSound();
                    badClicked.Add(target);
                }
            }

        }

    }

    void doneCamMove()
    {
        controler.setCurrentVehicle(nextVehicle);
    }
}

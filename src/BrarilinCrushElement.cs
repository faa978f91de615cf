/*
 * A board element that shakes while selected, hides and plays its explosion when cleared, and, if
 * its type is above 4, flies along a path off the board while shrinking to nothing. Each element
 * that finishes that flight raises a static tally, and the eighth one ends the game through
 * Crush.instance.
 */
using EduUtils.GameUtil;
using DG.Tweening;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;

public class BrarilinCrushElement : CrushCandyElement
{
   public GameObject explosionObject;
   public Animator explosionAnimation;

   public ExplosionEvent explosionEvent;

   public ParticleSystemCleaner heartsEffect;

   private SpriteRenderer sRenderer;
   private Tweener shakePosition;
   private Tweener shakeRotation;

   /// <summary>
   /// This tally is shared by every element and reset by BrarilinCandyGenerator.Awake. It counts
   /// the tools that finished their exit flight.
   /// </summary>
   public static int bottomedOutTools = 0;

   private void Awake()
   {
      sRenderer = this.gameObject.GetComponent<SpriteRenderer>();
   }

   public override void Explode()
   {
      // Once it explodes, the element drops out of further matching and is marked as blocking.
      matchable = false;
      isBlocking = true;
      // The sprite is hidden only when the object has at most one child. With more children it
      // stays visible.
      if (sRenderer.gameObject.transform.childCount <= 1)
      {
         sRenderer.enabled = false;
      }
      explosionObject.SetActive(true);
      explosionAnimation.enabled = true;

   }

   public override void Selected()
   {
      // Both shakes loop forever (-1 loops) until UnSelected kills them.
      shakePosition = transform.DOShakePosition(0.5f, new Vector3(0f, 0.08f), 1, 200f).SetEase(Ease.Linear).SetLoops(-1);
      shakeRotation = transform.DOShakeRotation(0.2f, new Vector3(0,0,10), 1, 200f).SetEase(Ease.Linear).SetLoops(-1);
   }
 
   public override void UnSelected()
   {

      if (shakePosition != null)
      {
         // Rewinding to time 0 before the kill puts the element back in the pose it had when the
         // shake began.
         shakePosition.Goto(0, false);
         shakePosition.Kill(true);
      }

      if (shakeRotation != null)
      {
         shakeRotation.Goto(0, false);
         shakeRotation.Kill(true);
      }

      shakePosition = null;
      shakeRotation = null;
   }

   public override bool BottomedOut()
   {
      // Only types above 4 leave the board. Any other type returns false and nothing moves.
      if (type > 4)
      {
         Vector3[] checkPoints1 = new Vector3[] { new Vector3(-0.7458082f, -4.819166f, 0f), new Vector3(-4.991108f, -5.028747f, 0f), new Vector3(-7.89f, -3.87f, 0f) };
         Vector3[] checkPoints2 = new Vector3[] { new Vector3(-0.7458082f, -4.819166f, 0f), new Vector3(-4.991108f, -5.028747f, 0f), new Vector3(-7.89f, -3.87f, 0f) };
         Vector3[] checkPoints3 = new Vector3[] { new Vector3(-0.7458082f, -4.819166f, 0f), new Vector3(-4.991108f, -5.028747f, 0f), new Vector3(-7.89f, -3.87f, 0f) };
         Vector3[] checkPoints4 = new Vector3[] { new Vector3(-0.7458082f, -4.819166f, 0f), new Vector3(-4.991108f, -5.028747f, 0f), new Vector3(-7.89f, -3.87f, 0f) };
         Vector3[] checkPoints5 = new Vector3[] { new Vector3(-0.7458082f, -4.819166f, 0f), new Vector3(-4.991108f, -5.028747f, 0f), new Vector3(-7.89f, -3.87f, 0f) };
         Vector3[] checkPoints6 = new Vector3[] { new Vector3(-0.7458082f, -4.819166f, 0f), new Vector3(-4.991108f, -5.028747f, 0f), new Vector3(-7.89f, -3.87f, 0f) };
         Vector3[] checkPoints7 = new Vector3[] { new Vector3(-0.7458082f, -4.819166f, 0f), new Vector3(-4.991108f, -5.028747f, 0f), new Vector3(-7.89f, -3.87f, 0f) };
         Vector3[] checkPoints8 = new Vector3[] { new Vector3(-0.7458082f, -4.819166f, 0f), new Vector3(-4.991108f, -5.028747f, 0f), new Vector3(-7.89f, -3.87f, 0f) };

         // One path for each of the eight tool types, 5 to 12; their points are all identical.
         Vector3[][] all = new Vector3[][] { checkPoints1, checkPoints2, checkPoints3, checkPoints4, checkPoints5, checkPoints6, checkPoints7, checkPoints8 };


         // Detaching from the parent makes the moves below work in world coordinates, so the
         // board's own motion no longer carries the element.
         transform.parent = null;
         transform.DOMove(new Vector3(0, -3.65f), 0.7f);
         // Type 5 takes path index 0 and type 12 takes index 7. The path and the scale both run
         // for 2 seconds, so the element reaches zero size just as doneMove fires.
         transform.DOPath(all[type - 5], 2f, PathType.CatmullRom, PathMode.TopDown2D).OnComplete(doneMove);
         transform.DOScale(Vector3.zero, 2).SetEase(Ease.Linear);
         return true;
      }


      return false;
   }

   private void doneMove()
   {
      // The hearts effect is spawned at the final position before the element is destroyed.
      ParticleSystemCleaner particle_cleaner = Instantiate(heartsEffect, transform.position, Quaternion.identity);
      particle_cleaner.ParticleSystemDone += doneEffect;

      Destroy(gameObject);

      bottomedOutTools++;

      // Eight matches the number of tool paths. The game ends only on the exact eighth finish.
      if(bottomedOutTools == 8)
      {
         Crush.instance.endGame();
      }

   }

   private void doneEffect(ParticleSystemEvent target)
   {
   }

}

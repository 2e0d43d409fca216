/*
 * Shows a numbered icon whose value callers change through SetValue and AddValue. When
 * RemoveOnZero is set, the buff removes itself once the count reaches 0 or below. Activate must
 * run first, because it stores the controller and icon those methods use. OnDeactivate lets the
 * creator react when the buff ends.
 */
using System;
using UnityEngine;

namespace Buffs.Effect
{
    public class GenericCounterBuff : BuffBase
    {
        public int counter;
        public bool RemoveOnZero = true;
        /// <summary>
        /// A value of 0 or below disables the cap.
        /// </summary>
        public int maxCounter = -1;
        
        private BuffController controller;
        private BuffIcon icon;
        public Action OnDeactivate;

        public GenericCounterBuff(int counter, string id, Sprite sprite)
        {
            this.counter = counter;
            Id = id;
            Sprite = sprite;
        }

        public override bool Activate(BuffController buffController, EntityController owner)
        {
            controller = buffController;
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite);
            icon.SetCounter(counter);
            return true;
        }

        /// <summary>
        /// Reapplying the same id leaves this buff unchanged, and the incoming counter is
        /// discarded.
        /// </summary>
        public override void Stack(BuffBase newInstance)
        {
        }

        public override void Deactivate()
        {
            OnDeactivate?.Invoke();
        }

        /// <summary>
        /// Unlike AddValue, this ignores maxCounter.
        /// </summary>
        public void SetValue(int value, bool jiggleworthy = true)
        {
            counter = value;
            if (counter <= 0 && RemoveOnZero)
            {
                controller.RemoveBuff(Id);
                return;
            }
            
            if(icon)
                icon.SetCounter(counter, jiggleworthy);
        }
        
        public void AddValue(int value)
        {
            // Example: counter 4 with maxCounter 5 plus 3 gives 5. Counter 3 plus -4 gives -1,
            // which removes the buff.
            counter += value;
            if (maxCounter > 0)
                counter = Mathf.Min(counter, maxCounter);
            
            if (counter <= 0 && RemoveOnZero)
            {
                controller.RemoveBuff(Id);
                return;
            }
            
            if(icon)
                icon.SetCounter(counter);
        }

        public void ClearCounter()
        {
            if(icon)
                icon.HideCounter();
        }

        /// <summary>
        /// Needs Activate to have run, because the icon is used without a null check.
        /// </summary>
        public void StartBlinking()
        {
            icon.StartBlinking();
        }

        public void StopBlinking()
        {
            icon.StopBlinking();
        }
        
        public void ChangeSprite(Sprite newSprite)
        {
            Sprite = newSprite;
            if(icon)
                icon.SetUp(newSprite);
        }
    }
}

/*
 * Stack of frames whose top is the current, focused screen. Show, ShowOnTop and ShowUnique push a
 * frame and make the manager its delegate. HideCurrent, HideToIdentifier and HideAll pop frames,
 * hide them and, by default, destroy each GameObject once its DidHide arrives. Delegate calls from
 * frames are forwarded to callback when one is set.
 */
using System.Collections;
using UnityEngine;

namespace Lanretor.UI
{
    public class FrameManager : MonoBehaviour, IFrameDelegate
    {
        private Stack _frameStack;
        public Frame initialMenu;

        public IFrameDelegate callback;

        private Frame currentFrame;

        private Stack FrameStack
        {
            // The stack is created on first use.
            get { return _frameStack = _frameStack ?? new Stack(); }
        }

        public Frame CurrentFrame
        {
            get { return currentFrame; }
        }

        void Start()
        {
            if (initialMenu != null)
            {
                Show(initialMenu);
            }
        }

        private void Push(Frame frame, bool animated)
        {
            currentFrame = frame;
            if (currentFrame != null)
            {
                // A pushed frame is parented under the manager and reports its steps to it.
                currentFrame.transform.SetParent(transform);
                currentFrame.frameDelegate = this;
                currentFrame.parent = this;
                FrameStack.Push(currentFrame);
                currentFrame.Show(animated);
            }
        }

        private void Pop(bool animated = true, bool shouldDestroy = true)
        {
            // The stack must not be empty, because Stack.Pop throws InvalidOperationException when
            // it is.
            FrameStack.Pop();
            currentFrame.needsDestroy = shouldDestroy;
            currentFrame.Hide(animated);

            if (FrameStack.Count > 0)
            {
                currentFrame = (Frame)FrameStack.Peek();
                // The frame below gets DidFocus directly, which shows it again if it is hidden and
                // shouldShow is set. The FocusFrame call in HideCurrent then finds it already
                // focused and does nothing.
                currentFrame.DidFocus();
            }
            else
            {
                currentFrame = null;
            }
        }
        private void FocusFrame(Frame frame)
        {
            if (frame != null)
            {
                if (!frame.isFocused)
                {
                    frame.DidFocus();
                }
            }
        }
        private void UnfocusFrame(Frame frame)
        {
            if (frame != null)
            {
                if (frame.isFocused)
                {
                    frame.DidUnfocus();
                }
            }
        }
        public void Show(Frame nextFrame, bool animated = true)
        {
            // Unfocusing first hides the old top unless its shouldHide is false. ShowOnTop skips
            // this step, so the frame underneath stays focused and visible.
            UnfocusFrame(currentFrame);
            Push(nextFrame, animated);
            FocusFrame(currentFrame);
        }
        public void ShowUnique(Frame frame, bool animated = true)
        {
            // Every frame is popped and destroyed before the new frame is pushed.
            HideAll(animated);

            Push(frame, animated);
            FocusFrame(currentFrame);
        }
        public void ShowOnTop(Frame nextFrame, bool animated = true)
        {
            Push(nextFrame, animated);
            FocusFrame(currentFrame);
        }
 
        public void HideToIdentifier(string frameID, bool animated = true)
        {

            // Pops until the top's Identifier matches frameID, and empties the stack if none
            // matches. Each pop refocuses the frame below, which may start showing it before the
            // next iteration unfocuses it again.
            while (currentFrame != null)
            {
                if (currentFrame.Identifier == frameID)
                {
                    break;
                }

                Debug.Log("FRAMEID: " + currentFrame.Identifier +  " " + frameID + " ");
                UnfocusFrame(currentFrame);
                Pop(animated);
            }
        }
        public void HideCurrent(bool animated = true)
        {
            UnfocusFrame(currentFrame);
            Pop(animated);
            FocusFrame(currentFrame);
        }
        public void HideAll(bool animated = true)
        {
            while (currentFrame != null)
            {
                UnfocusFrame(currentFrame);
                Pop(animated);
            }
        }

        public void FrameWillShow(Frame frame)
        {
            if (callback != null)
            {
                callback.FrameWillShow(frame);
            }
        }
        public void FrameDidShow(Frame frame)
        {
            if (callback != null)
            {
                callback.FrameDidShow(frame);
            }
        }
        public void FrameWillHide(Frame frame)
        {
            if (callback != null)
            {
                callback.FrameWillHide(frame);
            }
        }
        public void FrameDidHide(Frame frame)
        {
            if (callback != null)
            {
                callback.FrameDidHide(frame);
            }
            // needsDestroy is set in Pop, so only popped frames are destroyed, and only after
            // their hide has finished.
            if (frame.needsDestroy)
            {
                Destroy(frame.gameObject);
            }
        }

        public void FrameDidFocus(Frame frame)
        {
        }
        public void FrameDidUnfocus(Frame frame)
        {
        }

        public Frame FrameFromTop(int index)
        {
            // Stack.ToArray lists the top first, so index 0 is the current frame. An index past
            // the end returns null.
            object[] frames = FrameStack.ToArray();
            if( index < frames.Length)
                return (Frame)frames[index];
            return null;
        }
    }
}

// Stand-in for the skeleton renderer (Spine.Unity): it draws nothing and records what it is told:
// the animations set on each track, the attachment in each slot and each slot's colour.
// A Text on its object shows the animations and attachments, as the drawn skeleton would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class AnimationState
    {
        public Dictionary<int, string> tracks = new Dictionary<int, string>();

        public void ClearTracks()
        {
            tracks.Clear();
        }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            tracks[trackIndex] = animationName;
        }
    }

    public class Skeleton
    {
        public Dictionary<string, string> attachments = new Dictionary<string, string>();
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetAttachment(string slotName, string attachmentName)
        {
            if (attachmentName == null)
            {
                attachments.Remove(slotName);
            }
            else
            {
                attachments[slotName] = attachmentName;
            }
        }

        public void SetSlotsToSetupPose()
        {
            attachments.Clear();
            colors.Clear();
        }

        public Slot FindSlot(string slotName)
        {
            Slot slot = new Slot();
            slot.skeleton = this;
            slot.name = slotName;
            return slot;
        }
    }

    public class Slot
    {
        public Skeleton skeleton;
        public string name;
    }
}

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static void SetColor(this Spine.Slot slot, Color color)
        {
            slot.skeleton.colors[slot.name] = color;
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();
        public Spine.Skeleton skeleton = new Spine.Skeleton();

        void Update()
        {
            Text look = GetComponent<Text>();
            if (look != null)
            {
                look.text = string.Join(" ", state.tracks.Values);
                foreach (KeyValuePair<string, string> slot in skeleton.attachments)
                {
                    look.text += " " + slot.Key + "=" + slot.Value;
                }
            }
        }
    }
}

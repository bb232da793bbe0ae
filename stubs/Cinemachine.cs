// Stand-in for Unity's Cinemachine package: plain virtual cameras and a brain, with only what
// src/ calls. The brain moves no camera; a virtual camera that goes live (is enabled) raises
// CameraLive, which a scene wires to its script. Written from the scripts, not from Cinemachine.
using System;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : Behaviour { }

    public class CinemachineVirtualCamera : Behaviour
    {
        public Transform Follow;
        public event Action CameraLive;

        public override bool enabled
        {
            get => base.enabled;
            set
            {
                bool live = value && !base.enabled;
                base.enabled = value;
                if (live) CameraLive?.Invoke();
            }
        }
    }
}

// Stand-in for the ProCamera2D camera plug-in: the camera follows its targets with offsets; the shake moves it for a given time.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    /// <summary>One followed transform, with how strongly it pulls the camera on each axis.</summary>
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    /// <summary>
    /// Put on the main camera. In LateUpdate the camera moves (x and y; z stays) to the
    /// influence-weighted average of its targets' positions plus their offsets, plus
    /// (OffsetX, OffsetY). OffsetX and OffsetY are fractions of half the view: OffsetX = 1 moves the
    /// camera right by half the visible width (orthographicSize * aspect), OffsetY = 1 up by half
    /// the visible height (orthographicSize). With no Camera on the object they are world units.
    /// No smoothing and no fades. A ProCamera2DShake on the same object adds its offset here, after the follow.
    /// </summary>
    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;

        /// <summary>The active ProCamera2D (the last one woken that is still alive, else any in the scene).</summary>
        public static ProCamera2D Instance
        {
            get
            {
                if (!instance) instance = FindObjectOfType<ProCamera2D>();
                return instance;
            }
        }

        static ProCamera2D() { Host.OnReset += () => instance = null; }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public float OffsetX;
        public float OffsetY;

        Vector2 appliedShake;

        void Awake() { instance = this; }

        void OnEnable() { instance = this; }

        void OnDisable()
        {
            // Leaves the camera unshaken.
            transform.position -= (Vector3)appliedShake;
            appliedShake = Vector2.zero;
        }

        // Every caller passes no fade duration: a target is added or removed at once.
        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            CameraTarget target = new CameraTarget
            {
                TargetTransform = targetTransform,
                TargetInfluenceH = targetInfluenceH,
                TargetInfluenceV = targetInfluenceV,
                TargetOffset = targetOffset,
            };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            CameraTargets.RemoveAll(target => target.TargetTransform == targetTransform);
        }

        void LateUpdate()
        {
            Vector3 pos = transform.position;
            // Where the camera would be without last frame's shake.
            pos.x -= appliedShake.x;
            pos.y -= appliedShake.y;

            // Each axis with some target influence goes to the targets' weighted average plus the
            // offset; an axis with none keeps the camera where it is.
            CameraTargets.RemoveAll(t => t == null || !t.TargetTransform);
            float sumX = 0f, sumY = 0f, wX = 0f, wY = 0f;
            foreach (CameraTarget t in CameraTargets)
            {
                Vector3 p = t.TargetTransform.position;
                float h = t.TargetInfluenceH, v = t.TargetInfluenceV;
                sumX += (p.x + t.TargetOffset.x) * h; wX += h;
                sumY += (p.y + t.TargetOffset.y) * v; wY += v;
            }
            Vector2 offset = OffsetWorld();
            if (wX > 0f) pos.x = sumX / wX + offset.x;
            if (wY > 0f) pos.y = sumY / wY + offset.y;

            ProCamera2DShake shake = GetComponent<ProCamera2DShake>();
            appliedShake = shake != null && shake.enabled ? shake.CurrentOffset() : Vector2.zero;
            pos.x += appliedShake.x;
            pos.y += appliedShake.y;
            transform.position = pos;
        }

        Vector2 OffsetWorld()
        {
            Camera cam = GetComponent<Camera>();
            if (cam == null) return new Vector2(OffsetX, OffsetY);
            return new Vector2(OffsetX * cam.orthographicSize * cam.aspect, OffsetY * cam.orthographicSize);
        }
    }

    /// <summary>
    /// Put on the camera beside ProCamera2D. Shake moves the camera by a random offset within
    /// ±strength on each axis, a new one every frame, for the duration; afterwards the camera is
    /// back where the follow puts it. A new shake while one runs adds to it. ProCamera2D applies
    /// the offset in its LateUpdate after the follow; with no ProCamera2D on the object the shake
    /// moves the transform itself in its own LateUpdate.
    /// </summary>
    public class ProCamera2DShake : MonoBehaviour
    {
        static ProCamera2DShake instance;

        /// <summary>The active shake component; if none exists, one is added to the ProCamera2D camera.</summary>
        public static ProCamera2DShake Instance
        {
            get
            {
                if (!instance) instance = FindObjectOfType<ProCamera2DShake>();
                if (!instance && ProCamera2D.Instance) instance = ProCamera2D.Instance.gameObject.AddComponent<ProCamera2DShake>();
                return instance;
            }
        }

        static ProCamera2DShake() { Host.OnReset += () => instance = null; }

        sealed class Running
        {
            public float start, duration;
            public Vector2 strength;
        }

        readonly List<Running> shakes = new List<Running>();
        int offsetFrame = -1;
        Vector2 offset;
        Vector2 selfApplied;

        void Awake() { instance = this; }

        void OnEnable() { instance = this; }

        void OnDisable()
        {
            shakes.Clear();
            offsetFrame = -1;
            transform.position -= (Vector3)selfApplied;
            selfApplied = Vector2.zero;
        }

        public void Shake(float duration, Vector2 strength, int vibrato = 10, float randomness = 0.1f, float initialAngle = -1f, Vector3 rotation = default(Vector3), float smoothness = 0.1f, bool ignoreTimeScale = false)
        {
            if (duration <= 0f) return;
            shakes.Add(new Running { start = Time.time, duration = duration, strength = strength });
        }

        /// <summary>This frame's shake offset (the same value for every call in one frame).</summary>
        public Vector2 CurrentOffset()
        {
            if (offsetFrame == Time.frameCount) return offset;
            offsetFrame = Time.frameCount;
            shakes.RemoveAll(s => Time.time - s.start >= s.duration);
            offset = Vector2.zero;
            foreach (Running s in shakes)
                offset += new Vector2(Random.Range(-s.strength.x, s.strength.x), Random.Range(-s.strength.y, s.strength.y));
            return offset;
        }

        void LateUpdate()
        {
            ProCamera2D follow = GetComponent<ProCamera2D>();
            if (follow != null && follow.enabled) { selfApplied = Vector2.zero; return; }
            Vector2 next = CurrentOffset();
            transform.position += (Vector3)(next - selfApplied);
            selfApplied = next;
        }
    }
}

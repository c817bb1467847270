using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Recorder : MonoBehaviour
    {
        public List<string> seen = new List<string>();
        void OnTriggerEnter(Collider other) { seen.Add("enter " + other.name); }
        void OnCollisionEnter(Collision c) { seen.Add("hit " + c.gameObject.name); }
    }

    public class PhysicsTests : GameTest
    {
        static GameObject Body(string name, Vector3 at, int layer = 0)
        {
            GameObject go = Build.Make(name, null, at);
            go.layer = layer;
            Build.Add<Rigidbody>(go, ("useGravity", false));
            Build.Add<BoxCollider>(go);
            return go;
        }

        [Fact]
        public void TriggersOfOneBodyAreNeverReported()
        {
            GameObject body = Body("Body", Vector3.zero);
            GameObject probe = Build.Make("Probe", body);
            Build.Add<SphereCollider>(probe, ("isTrigger", true), ("radius", 2f));
            Recorder own = probe.AddComponent<Recorder>();
            GameObject other = Body("Other", new Vector3(1.5f, 0, 0));
            Engine.Run(0.1f);
            Assert.Equal(new[] { "enter Other" }, own.seen);
        }

        [Fact]
        public void PartedLayersNeverMeet()
        {
            Recorder a = Body("A", Vector3.zero, 9).AddComponent<Recorder>();
            GameObject b = Body("B", new Vector3(2, 0, 0), 10);
            b.GetComponent<Rigidbody>().velocity = new Vector3(-2, 0, 0);
            Physics.IgnoreLayerCollision(9, 10);
            Engine.Run(1);
            Assert.Empty(a.seen);
            Assert.True(b.transform.position.x < 0.5f);
            Physics.IgnoreLayerCollision(9, 10, false);
        }

        [Fact]
        public void QueriesSkipTriggersAndTheColliderHoldingTheOrigin()
        {
            GameObject inside = Build.Make("Inside");
            Build.Add<BoxCollider>(inside, ("size", new Vector3(2, 2, 2)));
            GameObject trigger = Build.Make("Trigger", null, new Vector3(0, 0, 3));
            Build.Add<BoxCollider>(trigger, ("isTrigger", true));
            GameObject wall = Build.Make("Wall", null, new Vector3(0, 0, 6));
            Build.Add<BoxCollider>(wall);
            wall.layer = 11;

            Assert.True(Physics.Raycast(Vector3.zero, Vector3.forward, out RaycastHit hit));
            Assert.Equal("Wall", hit.collider.name);
            Assert.Equal(5.5f, hit.distance, 3);
            Assert.Single(Physics.RaycastAll(Vector3.zero, Vector3.forward, 10));
            Assert.False(Physics.Raycast(Vector3.zero, Vector3.forward, 10, ~(1 << 11)));
            Assert.False(Physics.CheckSphere(new Vector3(0, 0, 3), 0.4f));
            Assert.Single(Physics.OverlapSphere(new Vector3(0, 0, 4), 1.6f));
        }
    }
}

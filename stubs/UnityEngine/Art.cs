//Stand-in for the Unity engine: renderers, materials, particles, animation, audio and text that only keep their values.
using System.Collections.Generic;

namespace UnityEngine {
    public class Renderer : Component {
        public bool enabled { get; set; } = true;
        //A blank renderer holds three blank materials
        public Material[] materials { get; set; } = new Material[] { new Material(), new Material(), new Material() };
        /// <summary>
        /// Both material and sharedMaterials hand out this renderer's own objects, whereas Unity's
        /// material getter first gives the renderer a private copy.
        /// </summary>
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        /// <summary>
        /// A box at the transform, sized from its lossy scale rather than from a mesh as in Unity.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Collider.Abs(transform.lossyScale)); } }

        //A copied renderer gets its own copies of its materials
        internal override void Copied(){
            // Unity's Instantiate leaves the clone sharing the original's materials; here each
            // clone gets new Material objects, so changing one leaves the other alone.
            Material[] m = new Material[materials.Length];
            for(int i = 0; i < m.Length; i++){
                m[i] = new Material(materials[i]);
            }
            materials = m;
        }
    }

    public class SkinnedMeshRenderer : Renderer {
        Dictionary<int, float> Weights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value){ Weights[index] = value; }

        internal override void Copied(){
            base.Copied();
            Weights = new Dictionary<int, float>(Weights);
        }
    }

    public class TrailRenderer : Renderer {
        public float time { get; set; } = 5f;
    }

    public class Material : Object {
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
        Dictionary<string, float> Floats = new Dictionary<string, float>();
        Dictionary<string, Color> Colors = new Dictionary<string, Color>();
        Dictionary<string, Vector4> Vectors = new Dictionary<string, Vector4>();

        public Material(){
            name = "Blank";
        }
        public Material(Material source){
            name = source.name;
            color = source.color;
            mainTextureScale = source.mainTextureScale;
            Floats = new Dictionary<string, float>(source.Floats);
            Colors = new Dictionary<string, Color>(source.Colors);
            Vectors = new Dictionary<string, Vector4>(source.Vectors);
        }

        public void SetFloat(string name, float value){ Floats[name] = value; }
        public void SetColor(string name, Color value){ Colors[name] = value; }
        public void SetVector(string name, Vector4 value){ Vectors[name] = value; }
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Kept apart from main.startColor, while Unity's older startColor property reads and
        /// writes the main module's start colour.
        /// </summary>
        public Color startColor { get; set; } = Color.white;
        MinMaxCurve RateOverTime = 10f;
        float RateOverDistance;
        MinMaxCurve GravityModifier;
        MinMaxGradient StartColor = new MinMaxGradient(Color.white, Color.white);

        public void Play(){ isPlaying = true; }
        public void Stop(){ isPlaying = false; }

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public MainModule main { get { return new MainModule(this); } }

        //The modules write through to their system
        public struct EmissionModule {
            ParticleSystem S;
            internal EmissionModule(ParticleSystem s){ S = s; }
            public MinMaxCurve rateOverTime { get { return S.RateOverTime; } set { S.RateOverTime = value; } }
            public float rateOverTimeMultiplier { get { return S.RateOverTime.constant; } set { S.RateOverTime.constant = value; } }
            public float rateOverDistanceMultiplier { get { return S.RateOverDistance; } set { S.RateOverDistance = value; } }
        }

        public struct MainModule {
            ParticleSystem S;
            internal MainModule(ParticleSystem s){ S = s; }
            public MinMaxCurve gravityModifier { get { return S.GravityModifier; } set { S.GravityModifier = value; } }
            public MinMaxGradient startColor { get { return S.StartColor; } set { S.StartColor = value; } }
        }

        public struct MinMaxCurve {
            public float constant;
            public MinMaxCurve(float constant){ this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant){ return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient {
            public Color colorMin;
            public Color colorMax;
            public MinMaxGradient(Color min, Color max){ colorMin = min; colorMax = max; }
        }
    }

    public class Animation : Behaviour {
        Dictionary<string, AnimationState> States = new Dictionary<string, AnimationState>();
        //Nothing is played
        public void CrossFade(string animation){}
        public void CrossFade(string animation, float fadeLength){}

        //A state is made on first use
        public AnimationState this[string name] {
            // Unity returns null for a name with no clip; here any name yields a state with speed
            // 1.
            get {
                AnimationState s;
                if(States.TryGetValue(name, out s) == false){
                    s = new AnimationState();
                    States[name] = s;
                }
                return s;
            }
        }

        internal override void Copied(){
            Dictionary<string, AnimationState> d = new Dictionary<string, AnimationState>();
            foreach(KeyValuePair<string, AnimationState> p in States){
                d[p.Key] = new AnimationState { speed = p.Value.speed };
            }
            States = d;
        }
    }

    public class AnimationState {
        public float speed { get; set; } = 1f;
    }

    //isPlaying holds from Play or PlayDelayed until Stop
    public class AudioSource : Behaviour {
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play(){ isPlaying = true; }
        public void PlayDelayed(float delay){ isPlaying = true; }
        public void Stop(){ isPlaying = false; }
    }

    public class TextMesh : Component {
        public string text { get; set; }
    }
}

// Stand-in for the Unity engine's built-in components and assets (UnityEngine, UnityEngine.AI):
// cameras with their projections, renderers and materials as plain data, audio that prints what it
// plays, particle systems, an Animator with parameters, states and root motion, and a NavMeshAgent
// that walks straight to its destination. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f;

		public static Camera main => allCameras.FirstOrDefault(c => c.tag == "MainCamera");
		public static Camera[] allCameras => Host.Live().Select(g => g.GetComponent<Camera>()).Where(c => c && c.enabled).ToArray();

		float aspect => (float)Screen.width / Screen.height;
		// Half the view's height at a distance in front of the camera.
		float HalfHeight(float distance) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * h * aspect, (p.y / Screen.height * 2f - 1f) * h, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((local.x / (h * aspect) + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name) => shaders.TryGetValue(name, out var s) ? s : shaders[name] = new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source) : this(source.shader)
		{
			name = source.name;
			foreach (var t in source.textures) textures[t.Key] = t.Value;
			foreach (var c in source.colors) colors[c.Key] = c.Value;
		}

		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
		public void SetTexture(string name, Texture texture) => textures[name] = texture;
		public void SetColor(string name, Color color) => colors[name] = color;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool ownMaterial;

		// The renderer's own copy of its shared material, made on first use, as in Unity.
		public Material material
		{
			get
			{
				if (!ownMaterial) sharedMaterial = sharedMaterial is null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		public float time;

		public void Play() { isPlaying = true; Host.Print("[sound] " + clip?.name); }
		public void PlayOneShot(AudioClip clip) => Host.Print("[sound] " + clip?.name);
		public void Stop() { isPlaying = false; time = 0; }
		public void Pause() => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;

		public void Stop(bool withChildren = true)
		{
			isPlaying = false;
			if (withChildren)
				foreach (Transform child in transform) child.GetComponent<ParticleSystem>()?.Stop(true);
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name, tag;
		public bool IsName(string name) => this.name == name;
		public bool IsTag(string tag) => this.tag == tag;
	}

	// What a clip's event calls, and when: functionName is sent with intParameter once the clip has
	// played for time seconds.
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	// Parameters and a current state with no clips. The host may give state tags, clip events by
	// state (each sent once each time its state is entered), a controller that changes states each
	// frame as an animator controller would, and root motion: the object moves forward by
	// rootMotionSpeed per unit of the float parameter rootMotionParameter.
	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		public string state = "Idle";
		public Dictionary<string, string> stateTags = new Dictionary<string, string>();
		public Dictionary<string, AnimationEvent> stateEvents = new Dictionary<string, AnimationEvent>();
		// How long the current state has played.
		public float stateTime => state == entered ? played : 0f;
		[NonSerialized] string entered;
		[NonSerialized] float played;
		[NonSerialized] bool eventSent;
		public Action<Animator> controller;
		public string rootMotionParameter;
		public float rootMotionSpeed;

		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? v : 0f;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public int GetInteger(string name) => (int)GetFloat(name);
		public void SetInteger(string name, int value) => parameters[name] = value;
		public bool GetBool(string name) => GetFloat(name) != 0f;
		public void SetBool(string name, bool value) => parameters[name] = value ? 1f : 0f;
		public void SetTrigger(string name) => SetBool(name, true);
		public void Play(string stateName) => state = stateName;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { name = state, tag = stateTags.TryGetValue(state, out var t) ? t : "" };

		internal void Step(float dt)
		{
			controller?.Invoke(this);
			if (state != entered)
			{
				entered = state;
				played = 0f;
				eventSent = false;
			}
			played += dt;
			if (!eventSent && stateEvents.TryGetValue(state, out var e) && played >= e.time)
			{
				eventSent = true;
				SendMessage(e.functionName, e.intParameter);
			}
			if (rootMotionParameter == null || dt == 0) return;
			Vector3 motion = transform.forward * GetFloat(rootMotionParameter) * rootMotionSpeed * dt;
			var body = GetComponent<CharacterController>();
			if (body) body.Move(motion);
			else transform.position += motion;
		}
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		public Vector3 velocity;
		public bool hasPath, isStopped;
		public bool isOnOffMeshLink => false;
		public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		// Stop holds the agent until Resume; a new destination does not move a stopped agent.
		public void Stop()
		{
			isStopped = true;
			velocity = Vector3.zero;
		}

		public void Resume() => isStopped = false;

		internal void Step(float dt)
		{
			if (!hasPath || isStopped || dt == 0) return;
			Vector3 way = destination - transform.position;
			float step = speed * dt, distance = way.magnitude;
			if (distance <= step)
			{
				transform.position = destination;
				hasPath = false;
				velocity = Vector3.zero;
				return;
			}
			velocity = way / distance * speed;
			transform.position += velocity * dt;
			if (new Vector3(way.x, 0, way.z).magnitude > 1e-4f) transform.forward = new Vector3(way.x, 0, way.z);
		}
	}
}

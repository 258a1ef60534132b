// Stand-in for Unity's UI, TextMeshPro, scene management and web requests
// (UnityEngine.UI, TMPro, UnityEngine.SceneManagement, UnityEngine.Networking): the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Material mat;

        public Material material
        {
            get
            {
                if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed.");
                return mat ?? (mat = new Material());
            }
            set { mat = value; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        // A tap on the button.
        public void OnPointerClick()
        {
            if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal class Data
        {
            public string name;
            public readonly List<GameObject> roots = new List<GameObject>();
        }

        internal readonly Data data;
        internal Scene(Data data) { this.data = data; }
        public string name { get { return data?.name; } }
        public bool IsValid() { return data != null; }
        public GameObject[] GetRootGameObjects() { return data.roots.ToArray(); }
    }

    public static class SceneManager
    {
        internal static readonly List<Scene.Data> scenes = new List<Scene.Data>();
        internal static Scene.Data active;

        public static Scene CreateScene(string name)
        {
            var data = new Scene.Data { name = name };
            scenes.Add(data);
            return new Scene(data);
        }

        public static Scene GetSceneByName(string name) { return new Scene(scenes.Find(s => s.name == name)); }
        public static Scene GetActiveScene() { return new Scene(active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) throw new ArgumentException("SceneManager.SetActiveScene failed; invalid scene");
            active = scene.data;
            return true;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            go.transform.SetParent(null);
            if (go.scene != null) go.scene.roots.Remove(go);
            go.scene = scene.data;
            scene.data.roots.Add(go);
        }
    }
}

namespace UnityEngine.Networking
{
    // Answers from Responses, a table that the host or a test fills; any other address is a network error.
    public class UnityWebRequest : IDisposable
    {
        public static readonly Dictionary<string, string> Responses = new Dictionary<string, string>();
        public string url;
        public bool chunkedTransfer;
        public bool isNetworkError, isHttpError, isDone;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string url) { return new UnityWebRequest { url = url }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isDone = true;
            if (Responses.TryGetValue(url, out string body)) downloadHandler.data = Encoding.UTF8.GetBytes(body);
            else isNetworkError = true;
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public byte[] data;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}

/*
 * The engine namespaces that scripts import but take no type from.
 */
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Networking { }

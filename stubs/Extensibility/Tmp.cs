// Stand-in for the Extensibility type library (first pass)
namespace Extensibility {
public interface IDTExtensibility2 {}
public enum ext_ConnectMode {}
public enum ext_DisconnectMode {}
}

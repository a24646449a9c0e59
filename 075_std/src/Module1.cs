using System.Runtime.InteropServices;
using AvDLL.Renderer;

/// <summary>
/// Entry points of the native half of this assembly (the hardware renderer and the C++ runtime
/// helpers it uses). Declarations only: the native engine is not part of this build.
/// </summary>
internal partial class Module1
{
	[DllImport("msvcp140.dll", EntryPoint = "__ExceptionPtrCopy")]
	internal unsafe static extern void __ExceptionPtrCopy(void* p0, void* p1);

	[DllImport("msvcp140.dll", EntryPoint = "__ExceptionPtrDestroy")]
	internal unsafe static extern void __ExceptionPtrDestroy(void* p0);

	[DllImport("AvDLL.dll")]
	internal unsafe static extern int AvDLL_D3DRendererImpl_reset(void* impl, AvDLL_D3DRendererImpl_PixelFormat format, int width, int height);

	[DllImport("AvDLL.dll")]
	internal unsafe static extern int AvDLL_D3DRendererImpl_setClearColor(void* impl, int argb);

	[DllImport("AvDLL.dll")]
	internal unsafe static extern void* AvDLL_D3DRendererImpl_getSurface(void* impl);

	[DllImport("AvDLL.dll")]
	internal unsafe static extern int AvDLL_D3DRendererImpl_release(void* impl);

	[DllImport("AvDLL.dll")]
	internal unsafe static extern int AvDLL_D3DRendererImpl_render(void* impl);

	[DllImport("AvDLL.dll")]
	internal unsafe static extern int AvDLL_D3DRendererImpl_updateFrame(void* impl, byte* pixels, int x, int y, int width, int height);

	[DllImport("AvDLL.dll")]
	internal unsafe static extern void AvDLL_D3DRendererImpl_destroy(std.NativeRendererContext* context);
}

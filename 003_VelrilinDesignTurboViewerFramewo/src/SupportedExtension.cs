/*
 * Three-way availability status for a file extension: Supported, Available or NotAvailable.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
	public enum SupportedExtension
	{
		Supported,
		Available,
		NotAvailable
	};

}

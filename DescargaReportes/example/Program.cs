using System;
using System.IO;

namespace DescargaReportes.Ejemplo
{
	/**
	 * Ejemplo de uso de Ellix40F: consulta la fecha de la impresora, imprime un tique, hace el
	 * cierre Z del día, descarga los reportes pendientes en la carpeta descargas y muestra el
	 * estado, sobre el puerto serie indicado en la línea de comandos (1 si no se indica).
	 **/
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			int puerto = (args.Length > 0) ? Convert.ToInt32(args[0]) : 1;
			Ellix40F impresora = new Ellix40F();

			DateTime fecha;
			impresora.FechaHora(puerto, out fecha);
			Console.WriteLine("Fecha de la impresora: " + fecha.ToString("dd/MM/yyyy"));

			impresora.ImprimirTique(puerto);
			Console.WriteLine("Tique impreso.");

			impresora.CerrarZ(puerto);

			impresora.DescargarReportesPendientes(puerto);
			Console.WriteLine("Reportes descargados en descargas: " + Directory.GetFiles("descargas").Length);

			impresora.ConsultarEstado(puerto);
		}
	}
}

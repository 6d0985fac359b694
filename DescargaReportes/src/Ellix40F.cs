using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DescargaReportes
{
	/**
	 * Clase que utiliza la Sam4sFiscalDriver.dll por medio de los metodos llamados en la clase Ellix40F
	 * Utiliza servicios por medio de fachada Ellix40F, donde estan llamados los diferentes metodos
	 * de la impresora fiscal discriminados por operaciones
	 **/
	public class Ellix40F
	{
		// valor que se pasa a IFOpSend para esperar la respuesta de la impresora
		const int IF_WAIT = 1;

		// Declaracion de funciones externas del Driver Sam4sFiscalDriver.dll	

		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "SerialPortOpen")]
		static extern int dllSerialPortOpen(int comnum);

		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "SerialPortClose")]
		static extern int dllSerialPortClose();

		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpBegin")]
		static extern int dllIFOpBegin(String name);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpSend")]
		static extern int dllIFOpSend(int wait);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpWaitingIs")]
		static extern int dllIFOpWaitingIs();
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpAbort")]
		static extern int dllIFOpAbort();

		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpParamSet")]
		static extern int dllIFOpParamSet(String name, String value);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpParamGet")]
		static extern IntPtr dllIFOpParamGet(String name);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpParamIntSet")]
		static extern int dllIFOpParamIntSet(String name, int value);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpParamIntGet")]
		static extern int dllIFOpParamIntGet(String name);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpParamFloatSet")]
		static extern int dllIFOpParamFloatSet(String name, double value);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpParamFloatGet")]
		static extern double dllIFOpParamFloatGet(String name);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpParamBoolSet")]
		static extern int dllIFOpParamBoolSet(String name, int value);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpParamBoolGet")]
		static extern int dllIFOpParamBoolGet(String name);

		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpCmdOkIs")]
		static extern int dllIFOpCmdOkIs();
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpErrorGet")]
		static extern int dllIFOpErrorGet();
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpErrorDescGet")]
		static extern IntPtr dllIFOpErrorDescGet();
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpStateGet")]
		static extern int dllIFOpStateGet(String name);

		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpRetGet")]
		static extern IntPtr dllIFOpRetGet(String name);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpRetIntGet")]
		static extern int dllIFOpRetIntGet(String name);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpRetFloatGet")]
		static extern double dllIFOpRetFloatGet(String name);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpRetBoolGet")]
		static extern int dllIFOpRetBoolGet(String name);

		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpListGet")]
		static extern IntPtr dllIFOpListGet(int idx);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpParamListGet")]
		static extern IntPtr dllIFOpParamListGet(int idx);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpRetListGet")]
		static extern IntPtr dllIFOpRetListGet(int idx);
		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpStateListGet")]
		static extern IntPtr dllIFOpStateListGet(int idx);

		[DllImport("Sam4sFiscalDriver.dll", EntryPoint = "IFOpStateListGet")]
		static extern IntPtr GenerarReportesPorFecha(String FechaInicial,String FechaFinal);

		/// <summary>
		/// Opens the COM port numbered comnum and returns the driver's result. Callers treat 0 as
		/// failure. An exception from the native call, such as a missing DLL, is shown to the user
		/// and also reported as 0, so callers never see the exception.
		/// </summary>
		public int SerialPortOpen(int comnum)
		{
			try
			{
				return dllSerialPortOpen(comnum);
			}
			catch (Exception e)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto " + comnum, "REVISAR COMUNICACION");
				return 0;
			}
		}

		public int SerialPortClose()
		{
			return dllSerialPortClose();
		}
		
		// iniciar una operacion primero se debe realizar esta operación.
		public int IFOpBegin(String name) { return dllIFOpBegin(name); }

		// Envía el comando a la impresora. Si no se le pasa ninguna constante, o el valor 1, el control es  devuelto de inmediato. Pasando la constante IO_WAIT se espera a que el comando sea atendido  por la impresora. Con el valor 2 se devuelve el control inmediatamente, aunque la impresión del mensaje ha finalizado.
		public int IFOpSend(int wait) { return dllIFOpSend(wait); }

		// Avisa si se recibió la respuesta. Devuelve si IFOpSend fué invocada pasando el valor 1 (envío sin esperar respuesta) o 32 ó 0 (envío esperando respuesta por las que detecta luego de dicha espera).Valores de retorno :1: todavía se espera respuesta. 0: ya se recibió respuesta.
		public int IFOpWaitingIs() { return dllIFOpWaitingIs(); }

		// Cancela la operación actual, sea una operación de IF en un thread o sea una operación inicializada con IFOpStateAsync().
		public int IFOpAbort() { return dllIFOpAbort(); }

		// metodos para uso de IF 100% ASCII
		public int IFOpParamSet(String name, String value)
		{
			return dllIFOpParamSet(name, value);
		}

		/// <summary>
		/// The driver returns a pointer to an ANSI string. It is copied into a managed string right
		/// away, before any later driver call can reuse the buffer.
		/// </summary>
		public String IFOpParamGet(String name)
		{
			return Marshal.PtrToStringAnsi(dllIFOpParamGet(name));
		}

		// metodos para uso de IF 100% INT
		public int IFOpParamIntSet(String name, int value)
		{
			return dllIFOpParamIntSet(name, value);
		}

		public int IFOpParamIntGet(String name)
		{
			return dllIFOpParamIntGet(name);
		}

		public int IFOpParamFloatSet(String name, double value)
		{
			return dllIFOpParamFloatSet(name, value);
		}

		public double IFOpParamFloatGet(String name)
		{
			return dllIFOpParamFloatGet(name);
		}

		public int IFOpParamBoolSet(String name, int value)
		{
			return dllIFOpParamBoolSet(name, value);
		}

		public int IFOpParamBoolGet(String name)
		{
			return dllIFOpParamBoolGet(name);
		}

		/// <summary>
		/// Returns the driver's flag for whether the last command succeeded. The shown operations
		/// do not call it; they judge success by whether IFOpSend returned nonzero.
		/// </summary>
		public int IFOpCmdOkIs()
		{
			return dllIFOpCmdOkIs();
		}

		//Obtiene el número de error asociado al último comando ejecutado.
		public int IFOpErrorGet()
		{
			return dllIFOpErrorGet();
		}

		// Devuelve una descripción del error de la última operación.
		public String IFOpErrorDescGet()
		{
			return Marshal.PtrToStringAnsi(dllIFOpErrorDescGet());
		}

		public int IFOpStateGet(String name)
		{
			return dllIFOpStateGet(name);
		}

		/// <summary>
		/// Reads a named text field from the reply to the last command sent. The name must match
		/// the driver's field name exactly.
		/// </summary>
		public String IFOpRetGet(String name)
		{
			return Marshal.PtrToStringAnsi(dllIFOpRetGet(name));
		}
		public int IFOpRetIntGet(String name)
		{
			return dllIFOpRetIntGet(name);
		}

		public double IFOpRetFloatGet(String name)
		{
			return dllIFOpRetFloatGet(name);
		}

		/// <summary>
		/// Reads a named boolean from the last reply as an int. The download loops treat 0 as false
		/// and any other value as true.
		/// </summary>
		public int IFOpRetBoolGet(String name)
		{
			return dllIFOpRetBoolGet(name);
		}

		public String IFOpListGet(int idx)
		{
			return Marshal.PtrToStringAnsi(dllIFOpListGet(idx));
		}

		public String IFOpParamListGet(int idx)
		{
			return Marshal.PtrToStringAnsi(dllIFOpParamListGet(idx));
		}

		public String IFOpRetListGet(int idx)
		{
			return Marshal.PtrToStringAnsi(dllIFOpRetListGet(idx));
		}

		public String IFOpStateListGet(int idx)
		{
			return Marshal.PtrToStringAnsi(dllIFOpStateListGet(idx));
		}

		private String IFGenerarReportesPorFecha(string FechaInicial, string FechaFinal)
		{
			return Marshal.PtrToStringAnsi(GenerarReportesPorFecha(FechaInicial, FechaFinal));
		}

		/// <summary>
		/// Shows the driver's error number and description for the last command, labelled with
		/// cmdname. Call it right after the failed IFOpSend, because any later IFOpBegin starts a
		/// new operation.
		/// </summary>
		static void cmd_error(string cmdname, Ellix40F drv)
		{
			MessageBox.Show("Error " + drv.IFOpErrorGet() + " en comando " + cmdname + ": " + drv.IFOpErrorDescGet());
		}

		//<---------------------------->
		//metodo que cambia la fecha entre DDMMAA a AAMMDD o DD/MM/AA
		private String ordenarFecha(String fecha, bool envia)
		{
			String dia, mes, ano;
			if (envia)
			{
				//aquí ordenamos fecha del string ddmmaa a aammdd
				String armo = fecha.Substring(8, 2);
				armo = armo + fecha.Substring(3, 2);
				armo = armo + fecha.Substring(0, 2);
				return armo;
			}
			else
			{//aquí ordenamos fecha del string aammdd a dd/mm/aa
				dia = fecha.Substring(0, 2);
				mes = fecha.Substring(2, 2);
				ano = fecha.Substring(4, 2);
				return ano + "/" + mes + "/" + dia;

			}
		}

		//metodo que cambia la hora del formato HHMMSS a HH:MM:SS
		private String ordenarHora(String hora)
		{
			String hh, mm, ss;

			hh = hora.Substring(0, 2);
			mm = hora.Substring(2, 2);
			ss = hora.Substring(4, 2);

			return hh + ":" + mm + ":" + ss;
		}


		//<---------------------------->
		//metodo que obtiene la fecha y hora de la impresora y devuelve la fecha
		public void FechaHora(int comnum, out DateTime vFecha)
		{
			Boolean ret;
			String fechaOrdenada, horaOrdenada;


			//abrimos el puerto serial, si devuelve caso contratio devuelve error
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
				vFecha = DateTime.MinValue;
				return;
			}


			//------>
			//realiza el comando FechaHora
			IFOpBegin("FechaHora");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = !(IFOpSend(IF_WAIT) == 0);
			if (!ret)
			{
				cmd_error("FechaHora", this);
				SerialPortClose();
				vFecha = DateTime.MinValue;
				return;
			}

			//Desde la impresora se recibe la fecha de forma DDMMAA y se la da de forma AA/MM/DD
			fechaOrdenada = ordenarFecha(IFOpRetGet("Fecha"), false);

			//La impresora devuelve la hora
			horaOrdenada = ordenarHora(IFOpRetGet("Hora"));

			//Convierte el string fechaOrdenada que contiene la fecha en formato AA/MM/DD a DateTime
			vFecha = Convert.ToDateTime(fechaOrdenada);


			//Cerramos el puerto serial para finalizar funcionalidad
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum.ToString());
			}
		} //fin de FechaHora


		//metodo que consulta las descargas que tiene pendientes la impresora. 
		//En caso de encontrar pendientes realiza la descarga y crea un archivo txt en la carpeta descargas
		public void DescargarReportesPendientes(int comnum)
		{
			String cant_generaciones, primer_generacion, nombre_archivo, datos;
			int no_tipo, cont_int;
			StreamWriter escribirTXT;
			Boolean ret;
			String path;


			//abrimos el puerto serial, si devuelve caso contratio devuelve error
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}


			// The loop ends only when PrimerGeneracionNoDescargada comes back empty. The exit
			// depends on the printer marking each generation as downloaded after its three reports
			// are read.
			while (true)
			{
				//------>
				//realiza el comando DescargasPendientes
				IFOpBegin("DescargasPendientes");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = !(IFOpSend(IF_WAIT) == 0);
				if (!ret) { cmd_error("DescargasPendientes", this); }

				cant_generaciones = IFOpRetGet("CantidadGeneracionesNoDescargadas");
				primer_generacion = IFOpRetGet("PrimerGeneracionNoDescargada");

				// Si hay generaciones, la descargo
				ret = (primer_generacion != "");
				if (!ret)
				{
					break;
				}

				// Report types are 1, 2 and 3. Each type produces its own file, named by the printer.
				for (no_tipo = 1; no_tipo <= 3; no_tipo++)
				{
					//------>
					//realiza el comando ComenzarDescargaReporte
					IFOpBegin("ComenzarDescargaReporte");
					//instancia no_tipo con 1-Operaciones cerradas / 2-Event log / 3-Auditoria fiscal
					IFOpParamIntSet("TipoReporte", no_tipo);
					//Nro de generacion de la descarga pendiente
					IFOpParamSet("NumeroGeneracion", primer_generacion);
					//instancia segun resultado
					ret = !(IFOpSend(IF_WAIT) == 0);
					if (!ret) { cmd_error("ComenzarDescargaReporte", this); }

					//Toma el nombre de archivo que devolvio la impresora
					nombre_archivo = IFOpRetGet("NombreArchivo");


					//path: ruta relativa dentro de la carpeta descargas
					path = "descargas\\" + nombre_archivo;
					// The relative path resolves against the process working directory, where the
					// "descargas" folder is created when missing. An existing file with the same
					// name is overwritten.
					Directory.CreateDirectory("descargas");
					escribirTXT = new StreamWriter(path);
					cont_int = 1;
					
					// Blocks are requested until Continuar is false. The printer keeps state
					// between DescargarBloque calls, so no block index is sent.
					while (cont_int != 0)
					{
						//------>
						//realiza el comando DescargarBloque
						IFOpBegin("DescargarBloque");
						//instancia
						ret = !(IFOpSend(IF_WAIT) == 0);
						if (!ret) { cmd_error("DescargarBloque", this); }

						//Obtengo el texto
						datos = IFOpRetGet("Datos");

						//escribo el texto en el txt
						escribirTXT.Write(datos);

						//mientras la impresora tenga que respondamos este campo sera True
						cont_int = IFOpRetBoolGet("Continuar");
					}

					//una vez finalizado el proceso de descarga del txt lo cerramos
					escribirTXT.Close();

				}
			}

			//Cerramos el puerto serial para finalizar funcionalidad
			SerialPortClose();
		}//fin DescargarReportesPendientes


		// metodo que recibe entrada nro. Z de inicio y fin del cual se desean obtener los reportes
		public void DescargarReportesxZ(int comnum, String vDesdeZ, String vHastaZ)
		{

			String cant_generaciones, primer_generacion, nombre_archivo, datos;
			int no_tipo, cont_int;
			StreamWriter escribirTXT;

			// If the port cannot be opened, the method returns without showing a message.
			// SerialPortOpen only shows one when the native call throws.
			if (SerialPortOpen(comnum) == 0)
			{
				return;
			}


			MessageBox.Show("Se procedera a generar y descargar los reportes por Z" + Environment.NewLine + "Desde el nro. de Z: " + vDesdeZ + " hasta el: " + vHastaZ);

			//------>
			//realiza el comando DescargasPendientes
			IFOpBegin("DescargasPendientes");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			if (IFOpSend(IF_WAIT) == 0) { cmd_error("DescargasPendientes", this); }


			//------>
			//realiza el comando GenerarReportesPorZ
			IFOpBegin("GenerarReportesPorZ");
			//instancia nros de Z desde y hasta donde se desean generar los reportes
			IFOpParamSet("ZInicial", vDesdeZ);
			// The limits are sent as text exactly as the user typed them, with no numeric check.
			IFOpParamSet("ZFinal", vHastaZ);
			int val_driv = IFOpSend(IF_WAIT);
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			if (val_driv == 0)
			{
				cmd_error("GenerarReportesPorZ", this);
			}
			// The value is shown to the user only. The download below uses
			// PrimerGeneracionNoDescargada from a fresh DescargasPendientes query.
			cant_generaciones = IFOpRetGet("NumeroGeneracion");
			MessageBox.Show("Numero de generacion: " + cant_generaciones);

			//------>
			//se realiza comando DescargasPendientes para buscar la generacion a descargar
			IFOpBegin("DescargasPendientes");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			if (IFOpSend(IF_WAIT) == 0) { cmd_error("DescargasPendientes", this); }
			//se instancia en i el número de generacion correspondiente a la descarga
			primer_generacion = IFOpRetGet("PrimerGeneracionNoDescargada");


			for (no_tipo = 1; no_tipo <= 3; no_tipo++)
			{
				//------>
				//realiza el comando ComenzarDescargaReporte
				IFOpBegin("ComenzarDescargaReporte");
				//instancia no_tipo con 1-Operaciones cerradas / 2-Event log / 3-Auditoria fiscal
				IFOpParamIntSet("TipoReporte", no_tipo);
				//instancia con numero de generacion pendiente
				IFOpParamIntSet("NumeroGeneracion", Convert.ToInt32(primer_generacion));
				//instancia segun resultado
				if (IFOpSend(IF_WAIT) == 0)
					MessageBox.Show("Error en ComenzarDescargaReporte");

				//Toma el nombre de archivo que devolvio la impresora
				nombre_archivo = IFOpRetGet("NombreArchivo");

				//se crea un directorio para cada generacion que se descarga
				Directory.CreateDirectory(Path.Combine("Descarga", "REPORTE " + primer_generacion));

				//path hacia donde se descargara el txt con el reporte
				string path = "Descarga\\REPORTE " + primer_generacion + "\\" + nombre_archivo;

				//abro el txt
				escribirTXT = new StreamWriter(path);

				//sirve como boolean para terminar el ciclo while
				cont_int = 1;
				//mientras la impresora tenga que respondamos en el campo Continuar se correra el algoritmo
				while (cont_int != 0)
				{
					//------>
					//realiza el comando DescargarBloque
					IFOpBegin("DescargarBloque");
					//instancia parametro segun resultado
					if (IFOpSend(IF_WAIT) == 0)
						MessageBox.Show("Error en DescargarBloque");

					//Obtengo el texto
					datos = IFOpRetGet("Datos");

					//escribo el texto en el txt
					escribirTXT.Write(datos);

					//mientras la impresora tenga que respondamos este campo sera True
					cont_int = IFOpRetBoolGet("Continuar");
				}

				//como finalizado el proceso de descarga del txt lo cerramos
				escribirTXT.Close();
			}

			//Cerramos el puerto serial para finalizar funcionalidad
			SerialPortClose();
		}//fin DescargarReportesxZ


		// metodo que recibe entrada en fechas de inicio y fin del cual se desean obtener los reportes
		public void DescargarReportesxFecha(int comnum, String vDesde, String vHasta)
		{

			String fechaOrdenada, cant_generaciones, primer_generacion, nombre_archivo, datos;
			int no_tipo, cont_int;
			StreamWriter escribirTXT;

			if (SerialPortOpen(comnum) == 0)
			{
				return;
			}


			MessageBox.Show("Se procedera a generar y descargar los reportes por Fecha" + Environment.NewLine + "Desde el: " + vDesde + " hasta el: " + vHasta);

			//realiza el comando de descarga por fecha
			IFOpBegin("GenerarReportesPorFecha");

			//ordena la fecha desde DDMMAA en AAMMDD
			fechaOrdenada = ordenarFecha(vDesde, true);
			//instancia en el driver
			IFOpParamSet("FechaInicial", fechaOrdenada);

			//repite el metodo para la FechaFinal
			fechaOrdenada = ordenarFecha(vHasta, true);
			IFOpParamSet("FechaFinal", fechaOrdenada);

			//devuelve number de generacion  
			int num = IFOpSend(IF_WAIT);

			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			if (num == 0)
			{
				cmd_error("GenerarReportesPorFecha", this);
				SerialPortClose();
				return;
			}
			cant_generaciones = IFOpRetGet("NumeroGeneracion");
			MessageBox.Show("Numero de generacion: " + cant_generaciones);



			//------>
			//se realiza comando DescargasPendientes para buscar la generacion a descargar
			IFOpBegin("DescargasPendientes");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			if (IFOpSend(IF_WAIT) == 0) { cmd_error("DescargasPendientes", this); }
			//se instancia en primer_generacion el número de generacion correspondiente a la descarga
			primer_generacion = IFOpRetGet("PrimerGeneracionNoDescargada");


			for (no_tipo = 1; no_tipo <= 3; no_tipo++)
			{
				//------>
				//realiza el comando ComenzarDescargaReporte
				IFOpBegin("ComenzarDescargaReporte");
				//instancia no_tipo con 1-Operaciones cerradas / 2-Event log / 3-Auditoria fiscal
				IFOpParamIntSet("TipoReporte", no_tipo);
				//instancia con numero de generacion pendiente
				IFOpParamIntSet("NumeroGeneracion", Convert.ToInt32(primer_generacion));
				//instancia segun resultado
				if (IFOpSend(IF_WAIT) == 0)
					MessageBox.Show("Error en ComenzarDescargaReporte");

				//Toma el nombre de archivo que devolvio la impresora
				nombre_archivo = IFOpRetGet("NombreArchivo");

				//se crea un directorio para cada generacion que se descarga
				Directory.CreateDirectory(Path.Combine("Descarga", "REPORTE " + primer_generacion));

				//path hacia donde se descargara el txt con el reporte
				String path = "Descarga\\REPORTE " + primer_generacion + "\\" + nombre_archivo;

				//abro el txt
				escribirTXT = new StreamWriter(path);

				//sirve como boolean para terminar el ciclo while
				cont_int = 1;
				//mientras la impresora tenga que respondamos en el campo Continuar se correra el algoritmo
				while (cont_int != 0)
				{
					//------>
					//realiza el comando DescargarBloque
					IFOpBegin("DescargarBloque");
					//instancia parametro segun resultado
					if (IFOpSend(IF_WAIT) == 0)
						MessageBox.Show("Error en DescargarBloque");

					//Obtengo el texto
					datos = IFOpRetGet("Datos");

					//escribo el texto en el txt
					escribirTXT.Write(datos);

					//mientras la impresora tenga que respondamos este campo sera True
					cont_int = IFOpRetBoolGet("Continuar");
				}

				//como finalizado el proceso de descarga del txt lo cerramos
				escribirTXT.Close();
			}

			//Cerramos el puerto serial para finalizar funcionalidad
			SerialPortClose();
		}//fin DescargarReportesxfecha

		/// <summary>
		/// Lists closings vdesde through hasta in lbZpendientes, with one InfoZ query per number. A
		/// header row comes first. If vdesde is greater than hasta, only the header is shown.
		/// </summary>
		public void Zpendientes(int comnum, ref ListBox lbZpendientes, int vdesde, int hasta)
		{
			int i;
			Boolean ret;
			//abrimos el puerto serial, si devuelve caso contratio devuelve error
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				return;
			}


			//Limpiar el Lisbox
			lbZpendientes.Items.Clear();
			//Se agrega los datos que contendra el listbox
			//<------------>
			lbZpendientes.Items.Add("Nº Z               Apertura                         Cierre                 DF  ");
			// Each number costs one round trip to the printer, so a wide range makes the UI wait
			// for the whole loop.
			for (i = vdesde; i <= hasta; i++)
			{

				//------>
				//realiza el comando InfoZ
				IFOpBegin("InfoZ");
				//instancia el Z a realizar.
				IFOpParamIntSet("Numero", i);
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					int val_driv = IFOpErrorGet();              //me guardo el codigo error driver
					MessageBox.Show(IFOpErrorDescGet());
					// Returns on the first InfoZ failure. Rows added before the failure stay in
					// the list.
					SerialPortClose();
					return;
				}

				//<------
				lbZpendientes.Items.Add(i.ToString() + "     || " + ordenarFecha(IFOpRetGet("FechaApertura"), false) +
				" ( " + ordenarHora(IFOpRetGet("HoraApertura")) + " )" + "  || " +
				ordenarFecha(IFOpRetGet("Fecha"), false) + " ( " + ordenarHora(IFOpRetGet("Hora")) + " )" + " || " +
				IFOpRetGet("cantidadDocFiscal"));
			}

			//Cerramos el puerto serial para finalizar funcionalidad
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}


		}//fin metodo leer Z pendientes

		//metodo que consulta las descargas pendientes.
		public void DescargasPendientes(int comnum, ref String DesdeFecha, ref String HastaFecha, ref String HastaZ, ref String DesdeZ)
		{
			Boolean ret;
			int val_driv;
			String r_primerZpendiente, r_fechaPrimerZpendiente, r_horaPrimerZpendiente,
			r_ultimoZpendiente, r_fechaUltimoZpendiente, r_horaUltimoZpendiente,
			r_cantidadGeneracionesNoDescargadas, r_primerGeneracionNoDescargada;
			//abrimos el puerto serial, si devuelve caso contrario devuelve error
			if (SerialPortOpen(comnum) == 0)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}
			else
			{
				//------>
				//realiza el comando DescargasPendientes
				IFOpBegin("DescargasPendientes");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					val_driv = IFOpErrorGet();              //me guardo el codigo error driver
					MessageBox.Show(IFOpErrorDescGet());
				}
				else
				{
					//Se obtiene el valor del primer z pendiente
					r_primerZpendiente = IFOpRetGet("PrimerZPendiente");

					//Se obtiene el valor de la hora del primer z pendiente.
					r_horaPrimerZpendiente = IFOpRetGet("HoraPrimerZPendiente");

					//Se obtiene el valor del ultimo z pendiente
					r_ultimoZpendiente = IFOpRetGet("UltimoZPendiente");

					//Se obtiene el valor de la fecha del ultimo z pendiente.
					r_fechaUltimoZpendiente = IFOpRetGet("FechaUltimoZPendiente");

					//Se obtiene el valor de la hora del ultimo z pendiente.
					r_horaUltimoZpendiente = IFOpRetGet("HoraUltimoZPendiente");

					//Se obtiene el valor de la cantidad de generaciones no desccargadas
					r_cantidadGeneracionesNoDescargadas = IFOpRetGet("CantidadGeneracionesNoDescargadas");

					//Se obtiene el valor del primero de las generaciones no descargadas
					r_primerGeneracionNoDescargada = IFOpRetGet("PrimerGeneracionNoDescargada");

					// An empty PrimerZPendiente means nothing is pending. The text "No Hay
					// Pendientes" then fills the display fields only, not the ref outputs.
					if (r_primerZpendiente != "")
					{//sirve para mostrar en el label la fecha de apertura en el primer z a descargar
						DesdeZ = r_primerZpendiente;

						//realiza el comando InfoZ
						IFOpBegin("InfoZ");
						//instancia el Z a realizar.
						IFOpParamIntSet("Numero", Convert.ToInt32(r_primerZpendiente));
						ret = (IFOpSend(IF_WAIT) != 0);
						if (!ret)                  //si da error 
						{
							val_driv = IFOpErrorGet();              //me guardo el codigo error driver
							MessageBox.Show(IFOpErrorDescGet());
							SerialPortClose();
							return;
						}
						r_fechaPrimerZpendiente = IFOpRetGet("FechaApertura");                
						if (r_fechaPrimerZpendiente != "")
						{			
							r_fechaPrimerZpendiente = ordenarFecha(r_fechaPrimerZpendiente, false);
							DesdeFecha = r_fechaPrimerZpendiente;
						}
						else
							r_fechaPrimerZpendiente = "No Hay Pendientes";
					}
					else
					{
						r_fechaPrimerZpendiente = "No Hay Pendientes";
						r_primerZpendiente = "No Hay Pendientes";
					}
					
					//convertimos a un formato adecuado las fechas devueltas por driver
					//Se obtiene el valor de la hora del primer z pendiente.
					if (r_horaPrimerZpendiente != "")
						r_horaPrimerZpendiente = ordenarHora(r_horaPrimerZpendiente);
					else
						r_horaPrimerZpendiente = " "; 

					if (r_fechaUltimoZpendiente != "")
					{
						r_fechaUltimoZpendiente = ordenarFecha(r_fechaUltimoZpendiente, false);
						HastaFecha = r_fechaUltimoZpendiente;
					}
					else
						r_fechaUltimoZpendiente = "No Hay Pendientes";


					if (r_ultimoZpendiente != "")//sirve para guardar el ultimo z para mostrar en el label
						HastaZ = r_ultimoZpendiente;
					else
						r_ultimoZpendiente = "No Hay Pendientes";

					if (r_horaUltimoZpendiente == "")
						r_horaUltimoZpendiente = " ";


					MessageBox.Show("Descargas Pendientes:" + Environment.NewLine +
									"Primer Z pendiente: " + r_primerZpendiente.Trim() + Environment.NewLine +
									"Ultimo Z pendiente: " + r_ultimoZpendiente.Trim() + Environment.NewLine +
									"Fecha primer Z: " + r_fechaPrimerZpendiente.Trim() + " " + r_horaPrimerZpendiente.Trim() + Environment.NewLine +
									"Fecha ultimo Z: " + r_fechaUltimoZpendiente.Trim() + " " + r_horaUltimoZpendiente.Trim() + Environment.NewLine +
									"Cantidad generaciones pendientes: " + r_cantidadGeneracionesNoDescargadas.Trim() + Environment.NewLine +
									"Primer generacion pendiente: " + r_primerGeneracionNoDescargada.Trim());

					// The download is offered only when there is a first pending generation, so a
					// count of "0" is not offered.
					if (r_primerGeneracionNoDescargada != "")
					{
						ret = !(DialogResult.OK == MessageBox.Show("Tiene Generaciones Pendientes, Descargar?", "GENERACION PENDIENTE", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk));
						if (!ret)
						{
							String primer_generacion, nombre_archivo, datos;
							int no_tipo, cont_int;
							StreamWriter escribirTXT;
							for (no_tipo = 1; no_tipo <= 3; no_tipo++)
							{
								primer_generacion = r_primerGeneracionNoDescargada;
								//------>
								//realiza el comando ComenzarDescargaReporte
								IFOpBegin("ComenzarDescargaReporte");
								//instancia no_tipo con 1-Operaciones cerradas / 2-Event log / 3-Auditoria fiscal
								IFOpParamIntSet("TipoReporte", no_tipo);
								//instancia con numero de generacion pendiente
								IFOpParamIntSet("NumeroGeneracion", Convert.ToInt32(primer_generacion));
								//instancia segun resultado
								ret = (IFOpSend(IF_WAIT) != 0);
								if (!ret)                  //si da error 
								{
									MessageBox.Show("Error en ComenzarDescargaReporte");
								}

								//Toma el nombre de archivo que devolvio la impresora
								nombre_archivo = IFOpRetGet("NombreArchivo");

								//se crea un directorio para cada generacion que se descarga
								Directory.CreateDirectory(Path.Combine("Descarga", "REPORTE " + primer_generacion));

								//path hacia donde se descargara el txt con el reporte
								String path = "Descarga\\REPORTE " + primer_generacion + "\\" + nombre_archivo;

								//abro el txt
								escribirTXT = new StreamWriter(path);

								//sirve como boolean para terminar el ciclo while
								cont_int = 1;
								//mientras la impresora tenga que respondamos en el campo Continuar se correra el algoritmo
								while (cont_int != 0)
								{
									//------>
									//realiza el comando DescargarBloque
									IFOpBegin("DescargarBloque");
									//instancia parametro segun resultado
									ret = (IFOpSend(IF_WAIT) != 0);
									if (!ret)                  //si da error 
									{
										MessageBox.Show("Error en DescargarBloque");
									}

									//Obtengo el texto
									datos = IFOpRetGet("Datos");

									//escribo el texto en el txt
									escribirTXT.Write(datos);

									//mientras la impresora tenga que respondamos este campo sera True
									cont_int = IFOpRetBoolGet("Continuar");	
								}

								//como finalizado el proceso de descarga del txt lo cerramos
								escribirTXT.Close();
							}

							MessageBox.Show("Generaicon nº " + r_primerGeneracionNoDescargada + " Descargada");
						}
					}

					//Cerramos el puerto serial para finalizar funcionalidad
					ret = (SerialPortClose() != 0);
					if (!ret)
					{
						MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
					}
				}
			}
		}//fin DescargasPendientes



		//<---------------------------->
		//publico para agregar nueva funcionalidad de descarga de reportes

		//metodo para generar reportes por fecha
		public bool DescargarReportesPorFecha(ref string ErrorDetalle)
		{
			IFOpBegin("GenerarReportesPorFecha");

			//realiza el comando de descarga por fecha
			if (IFOpSend(IF_WAIT) == 0)
			{				
				int ErrorCodigo = IFOpErrorGet();
				ErrorDetalle = IFOpErrorDescGet();
				return false;
			}

			// si no tuvo errores continuamos descargando del driver
			String cant_generaciones = IFOpRetGet("NumeroGeneracion");
			return true;
		}
		
		// metodo que descarga el reporte de eventos
		public bool DescargarEventLog(ref string ErrorDetalle)
		{
			IFOpBegin("ComenzarDescargaEventLog");
			if (IFOpSend(IF_WAIT) == 0)
			{
				int ErrorCodigo = IFOpErrorGet();
				ErrorDetalle = IFOpErrorDescGet();
				return false;
			}

			// si no tuvo errores continuamos descargando del driver
			String LineaTexto = "";
			String Continuar = "";

			do
			{
				//------>
				//realiza el comando DescargarBloque
				IFOpBegin("DescargarBloque");
				//instancia parametro segun resultado
				if (IFOpSend(IF_WAIT) == 0)
				{
					int ErrorCodigo = IFOpErrorGet();
					ErrorDetalle = IFOpErrorDescGet();
					return false;
				}

				//Obtengo el texto
				LineaTexto = IFOpRetGet("Datos");

				// si no existe el archivo lo creo, sino le agrego
				if (!File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Prueba.txt")))
				{
					CrearArchivoTXT(LineaTexto);
				}
				else
				{
					AgregarLineaTexto(LineaTexto);
				}

				//limpiamos la variable
				LineaTexto = "";
				//mientras la impresora tenga que respondamos este campo sera distinto de N
				Continuar = IFOpRetGet("Continuar");
			}
			while (Continuar != "N");

			return true;
		}

		//<---------------------------->

		private void CrearArchivoTXT(String LineaTexto)
		{
			String currentAppPath = AppDomain.CurrentDomain.BaseDirectory;
			string path = Path.Combine(currentAppPath, "Prueba.txt");

			using (StreamWriter writer = File.CreateText(path))
			{
				writer.WriteLine(LineaTexto);
				writer.Close();
			}
		}

		/// <summary>
		/// Appends one line to Prueba.txt, and only if the file already exists.
		/// </summary>
		private void AgregarLineaTexto(String LineaTexto)
		{
			String currentAppPath = AppDomain.CurrentDomain.BaseDirectory;
			String path = Path.Combine(currentAppPath, "Prueba.txt");

			// This text is always added, making the file longer over time
			// if it is not deleted.
			if (File.Exists(path))
			{
				using (StreamWriter writer = File.AppendText(path))
				{
					writer.WriteLine(LineaTexto);
					writer.Close();
				}
			}
		}
		
		// metodo que cancela un documento abierto. Numero de comprobante si lo hubiese.
		public bool CancelarDocAbierto()
		{
			IFOpBegin("DocumentoEnCurso");
			//viene bien si se esta trabajando en el documento que se cancelara
			if (IFOpSend(IF_WAIT) == 0)
			{
				return false;
			}

			//si no hay documento abierto no se podra cancelar
			if (IFOpRetIntGet("CodigoTipo") != 0)
				IFOpBegin("Cancelar");

			if (IFOpSend(IF_WAIT) == 0)
			{
				return false;
			}

			return true;
		}

		// Antiguo cerrarZporDriver
		public void CerrarZ(int comnum)
		{
			Boolean ret, b_Retorno;


			if (SerialPortOpen(comnum) == 0)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM", "REVISAR COMUNICACION");
			}
			else
			{
				b_Retorno = true;	//Inicializamos la variable.

				//------>
				//realizamos el comando CierreZ
				IFOpBegin("CierreZ");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("CierreZ", this);
					b_Retorno = false;
				}


			if (b_Retorno)
			    {
	            MessageBox.Show("CIERRE Nº :" + IFOpRetGet("Numero") +
				"\n MontoVenta: " + IFOpRetFloatGet("MontoVenta") +
				"\n MontoIvaVenta: " + IFOpRetFloatGet("MontoIVAVenta") +
				"\n MontoOtrosTributosVenta: " + IFOpRetFloatGet("MontoOtrosTributosVenta") +
				"\n MontoCredito: " + IFOpRetFloatGet("MontoCredito") +
				"\n MontoIVACredito: " + IFOpRetFloatGet("MontoIVACredito") +
				"\n MontoOtrosTributosCredito: " + IFOpRetFloatGet("MontoOtrosTributosCredito"));
                }
                else
                {
                    MessageBox.Show("No Se realizo el cierre");
                }

				//Cerramos el puerto serial para finalizar funcionalidad
				ret = (SerialPortClose() != 0);
				if (!ret)
				{
					MessageBox.Show("Error: no se pudo cerrar el puerto serial COM");
				}
			}
		}// termina CerrarZPorDriver


		/// <summary>
		/// Cancels any open document, then shows the printer status fields. The port is closed even
		/// when a command fails, because cmd_error only shows a message.
		/// </summary>
		public void ConsultarEstado(int comnum)
		{

			Boolean ret;
			Boolean b_Retorno;

			b_Retorno = true;

			if (SerialPortOpen(comnum) == 0)
			{
				return;
			}

			if (b_Retorno)
			{
				//realizamos el comando DocumentoEnCurso
				IFOpBegin("DocumentoEnCurso");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				if (IFOpSend(IF_WAIT) == 0) { cmd_error("DocumentoEnCurso", this); }

				//si no hay documento abierto no se podra cancelar
				if (IFOpRetIntGet("CodigoTipo") != 0)
					IFOpBegin("Cancelar");

				// When CodigoTipo is 0, this send repeats DocumentoEnCurso instead of cancelling.
				if (IFOpSend(IF_WAIT) == 0) { cmd_error("Cancelar", this); }
				

				//comando ESTADO
				IFOpBegin("ESTADO");
				if (IFOpSend(IF_WAIT) == 0) { cmd_error("ESTADO", this); }



				// UltimoNumeroZ is read as an int, while the other fields are read as text.
				MessageBox.Show("FechaAperturaJornada: " + IFOpRetGet("FechaAperturaJornada") +
								"\n HoraAperturaJornada: " + IFOpRetGet("HoraAperturaJornada") +
								"\n UltimoNumeroZ: " + IFOpRetIntGet("UltimoNumeroZ") +
								"\n NumeroRegistro: " + IFOpRetGet("NumeroRegistro") +
								"\n Version: " + IFOpRetGet("Version"));
			}

			//Cerramos el puerto serial para finalizar funcionalidad
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				// The message always says COM1, whatever comnum was.
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM1");
				b_Retorno = false;
			}

		}


		// Antiguo cerrarXporDriver que no retorna
		public void CerrarX(int comnum)
		{
			Boolean ret;
			
			//abrimos el puerto serial, si devuelve caso contrario devuelve error
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}
			else
			{
				//realizamos el comando InformeXDetallado
				IFOpBegin("InformeXDetallado");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("InformeXDetallado", this);
				}

				//Cerramos el puerto serial para finalizar funcionalidad
				ret = (SerialPortClose() != 0);
				if (!ret)
				{
					MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
				}
			}
		}

		/// <summary>
		/// Opens a ticket and leaves both the port and the ticket open. Items are then added with
		/// ImprimirItem or AnularItem, and the ticket is finished with CerrarTique or
		/// CancelarTique, which close the port.
		/// </summary>
		public void AbrirTique(int comnum)
		{
			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}

			//realizamos el comando AbrirTique.
			IFOpBegin("AbrirTique");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("AbrirTique", this);
			}
		}

		/// <summary>
		/// Adds a fixed test item to the document left open by AbrirTique. It does not open the
		/// port.
		/// </summary>
		public void ImprimirItem()
		{

			IFOpBegin("ItemVenta");
			IFOpParamSet("Descripcion", "Item de Prueba");
			//se le pasa a la impresora double 1.12345 para que lo redondee a 1.12
			IFOpParamFloatSet("Precio", 1.12345);
			IFOpParamFloatSet("IVA", 21.00);
			IFOpParamSet("CodigoProducto", "1");

			//IF_WAIT indica que espera hasta obtener una respuesta
			if (IFOpSend(IF_WAIT) == 0) cmd_error("ItemVenta", this);
		}

		/// <summary>
		/// Sends ItemRetorno with the same test item as ImprimirItem. An error is labelled
		/// "ItemVenta".
		/// </summary>
		public void AnularItem()
		{

			IFOpBegin("ItemRetorno");
			IFOpParamSet("Descripcion", "Item de Prueba");
			//se le pasa a la impresora double 1.12345 para que lo redondee a 1.12
			IFOpParamFloatSet("Precio", 1.12345);
			IFOpParamFloatSet("IVA", 21.00);
			IFOpParamSet("CodigoProducto", "1");

			//IF_WAIT indica que espera hasta obtener una respuesta
			if (IFOpSend(IF_WAIT) == 0) cmd_error("ItemVenta", this);
		}

		/// <summary>
		/// Closes the open document and then the port, finishing what AbrirTique started.
		/// </summary>
		public void CerrarTique()
		{
			//------>
			//realiza el comando Cerrar
			IFOpBegin("Cerrar");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			if (IFOpSend(IF_WAIT) == 0) cmd_error("Cerrar", this);

			//Cerramos el puerto serial para finalizar funcionalidad
			Boolean ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM");
			}
		}

		/// <summary>
		/// Cancels the open document and then closes the port. An error message labels the command
		/// as "Cerrar".
		/// </summary>
		public void CancelarTique()
		{
			//------>
			//realiza el comando Cancelar
			IFOpBegin("Cancelar");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			if (IFOpSend(IF_WAIT) == 0) cmd_error("Cerrar", this);

			//Cerramos el puerto serial para finalizar funcionalidad
			Boolean ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM");
			}
		}
		
		/// <summary>
		/// Prints a complete one-item test ticket in a single port session: open, item, close.
		/// </summary>
		public void ImprimirTique(int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}


			//realizamos el comando AbrirTique.
			IFOpBegin("AbrirTique");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("AbrirTique", this);
			}


			// realizamos el comando ItemVenta
			IFOpBegin("ItemVenta");
			IFOpParamSet("Descripcion", "Item de Prueba");
			//se le pasa a la impresora double 1.12345 para que lo redondee a 1.12
			IFOpParamFloatSet("Precio", 1.12345);
			IFOpParamFloatSet("IVA", 21.00);
			IFOpParamSet("CodigoProducto", "1");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}


			//------>
			//realiza el comando Cerrar
			IFOpBegin("Cerrar");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("Cerrar", this);
			}


			//Cerramos el puerto serial para finalizar funcionalidad
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}
		}// fin ImprimirTique


		/// <summary>
		/// Prints a test invoice for vResponsabilidad. It must be "I", "CF" or "E". Any other value
		/// skips every command except closing the port.
		/// </summary>
		public void ImprimirFactura(string vResponsabilidad, int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}


			//comprobacion de variable de responsabilidad              
			ret = (vResponsabilidad == "I") || (vResponsabilidad == "CF") || (vResponsabilidad == "E");
			if (ret)
			{
				//realizamos el comando AbrirFactura.
				//solo se envia desde vb la resposabilidad del cliente.. no hay necesidad de nada mas
				IFOpBegin("AbrirFactura");
				IFOpParamSet("ClienteResponsabilidad", vResponsabilidad);
				IFOpParamSet("ClienteRazonSocial1", "Razon social cliente");
				IFOpParamSet("ClienteTipoDocumento", "CUIT");
				// Fixed test customer data. Every invoice from this method carries the same name,
				// document and address.
				IFOpParamSet("ClienteNumeroDocumento", "11111111113");
				IFOpParamSet("ClienteDomicilio1", "Domicilio cliente");

				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("AbrirFactura", this);
				}


				//------>
				//realiza el comando ItemVenta
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba 1");
				// Quantity 3 at a unit price of 1.2345.
				IFOpParamFloatSet("Cantidad", 3);
				//se le pasa a la impresora double 1.2345 para que lo redondee a 1.23
				IFOpParamFloatSet("Precio", 1.2345);
				IFOpParamFloatSet("IVA", 21.00);
				IFOpParamSet("CodigoInterno", "1001");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error  
				{
					cmd_error("ItemVenta", this);
				}



				//------>
				//realiza el comando ItemVenta
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba 2");
				IFOpParamFloatSet("Cantidad", 1);
				IFOpParamFloatSet("Precio", 1.2);
				IFOpParamFloatSet("IVA", 10.50);
				IFOpParamSet("CodigoInterno", "1002");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemVenta", this);
				}



				//------>
				//realiza el comando ItemVenta
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba 3");
				//no enviamos cantidad para probar que mande 1 por default.
				IFOpParamFloatSet("Precio", 1.3);
				// An IVA of 0.00 is sent as a number. The next two items use the text codes "E"
				// and "N" through IFOpParamSet instead.
				IFOpParamFloatSet("IVA", 0.00);
				IFOpParamSet("CodigoInterno", "1003");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemVenta", this);
				}



				//------>
				//realiza el comando ItemVenta
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba 4");
				//no enviamos cantidad para probar que mande 1 por default.
				IFOpParamFloatSet("Precio", 1.4);
				//no se envia valor de IVA y se indica que el item es un escenario exento
				IFOpParamSet("IVA", "E");
				IFOpParamSet("CodigoInterno", "1004");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemVenta", this);
				}


				//------>
				//realiza el comando ItemVenta
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba 5");
				//no enviamos cantidad para probar que mande 1 por default.
				IFOpParamFloatSet("Precio", 1.5);
				//se indica en el campo de IVA que se trata de un escenario no gravado
				IFOpParamSet("IVA", "N");
				IFOpParamSet("CodigoInterno", "1005");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemVenta", this);
				}



				//------>
				//realiza el comando ItemVenta
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba 6");
				//no enviamos cantidad para probar que mande 1 por default.
				IFOpParamFloatSet("Precio", 1.6);
				IFOpParamFloatSet("IVA", 21.00);
				//se liquida impuesto interno sobre el total del item
				IFOpParamFloatSet("MontoImpIntFijo", 0.6);
				IFOpParamSet("CodigoInterno", "1006");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemVenta", this);
				}



				//------>
				//realiza el comando ItemVenta
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba 7");
				//no enviamos cantidad para probar que mande 1 por default.
				IFOpParamFloatSet("Precio", 1.7);
				IFOpParamFloatSet("IVA", 21.00);
				// Adjustment rate sent to the printer as given.
				IFOpParamFloatSet("TasaAjuste", 0.14893617);
				IFOpParamSet("CodigoInterno", "1007");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemVenta", this);
				}


				//------>
				//realiza el comando SubtotalImpreso
				IFOpBegin("SubtotalImpreso");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("SubtotalImpreso", this);
				}



				//------>
				//realiza el comando ItemBonificacion
				IFOpBegin("ItemBonificacion");
				IFOpParamSet("Descripcion", "Decuento articulo");
				// The discount covers 3 units, matching item 1's quantity and its CodigoInterno
				// "1001b". The return below takes back 1 of them.
				IFOpParamFloatSet("Cantidad", 3);
				IFOpParamFloatSet("Precio", 0.12345);
				IFOpParamFloatSet("IVA", 21.00);
				IFOpParamSet("CodigoInterno", "1001b");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemBonificacion", this);
				}



				//------>
				//realiza el comando ItemRetornoBonificacion
				Console.WriteLine("ItemRetornoBonificacion");
				IFOpBegin("ItemRetornoBonificacion");
				IFOpParamSet("Descripcion", "Decuento articulo");
				IFOpParamFloatSet("Cantidad", 1);
				IFOpParamFloatSet("Precio", 0.12345);
				IFOpParamFloatSet("IVA", 21.00);
				IFOpParamSet("CodigoInterno", "1001b");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemRetornoBonificacion", this);
				}



				//Se pueden ingresar múltiples registros con Otros Tributos:

				//------>
				//realiza el comando OtroTributo
				IFOpBegin("OtroTributo");
				//La descripcion queda en blanco porque del codigo tipo de tributo
				//ya viene su descripcion
				IFOpParamIntSet("CodigoTipo", 7);
				// Other tax of type 7 with an amount of 5.
				IFOpParamFloatSet("Monto", 5);
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("OtroTributo", this);
				}



				//------>
				//realiza el comando Pago
				IFOpBegin("Pago");
				//no enviamos descripcion para probar que mande la del tipo de pago
				IFOpParamFloatSet("Monto", 50);
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				IFOpParamIntSet("CodigoTipo", 8); //tipo de pago pesos
				// The payment is 50, a fixed amount, not the invoice total.
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("Pago", this);
				}



				//------>
				//realiza el comando Cerrar
				IFOpBegin("Cerrar");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("Cerrar", this);
				}



				//------>
				//se realiza el comando SubtotalInfo para obtener la informacion del documento
				IFOpBegin("SubtotalInfo");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("SubtotalInfo", this);
				}
			}//fin if depende resposabilidad
			else System.Windows.Forms.MessageBox.Show("inicializar con la responsabilidad correspondiente ");

			//cerramos el puerto.
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}


		}// fin ImprimirFactura


		/// <summary>
		/// Prints one receipt per row of DTRecibo. Each row must have CategoriaFiscal, RazonSocial,
		/// TipoDoc, NroDoc, Domicilio, NroPoliza, Ramo, Endoso, MontoItem, NroCuota, CantCuotas and
		/// FechaVencimiento. A missing column or a MontoItem that is not numeric throws. The catch
		/// then stops the remaining rows, but the port is still closed.
		/// </summary>
		public void ImprimirReciboDesdeDT(DataTable DTRecibo, int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}


			try
			{
				//comando para obtener datos del contribuyente
				IFOpBegin("DatosContribuyente");
				ret = !(IFOpSend(IF_WAIT) == 0);
				if (!ret) { cmd_error("DatosContribuyente", this); }


				//comprobacion de variable de responsabilidad              
				foreach (DataRow Row in DTRecibo.Rows)
				{
					//Creamos variables string y toma los valores de la tabla del data table correspondientes
					String vResponsabilidad = Row["CategoriaFiscal"].ToString();
					// Maps category names to the codes AbrirRecibo accepts. Monotributista and
					// consumidor final both map to "CF". An unmatched name keeps its text, so a
					// row that already holds "I", "CF" or "E" passes the check below.
					switch (vResponsabilidad)
					{
						case "Responsable Inscripto":
							vResponsabilidad = "I";
							break;
						case "Responsable monotributista":
							vResponsabilidad = "CF";
							break;
						case "Consumidor final":
							vResponsabilidad = "CF";
							break;
					}
	
					ret = (vResponsabilidad == "I") || (vResponsabilidad == "CF") || (vResponsabilidad == "E");
					if (ret)
					{
						//En esta parte le informo al driver los datos del cliente//
						IFOpBegin("AbrirRecibo");
						IFOpParamSet("ClienteResponsabilidad", vResponsabilidad);
						IFOpParamSet("ClienteRazonSocial1", Row["RazonSocial"].ToString());
						IFOpParamSet("ClienteTipoDocumento", Row["TipoDoc"].ToString());
						IFOpParamSet("ClienteNumeroDocumento", Row["NroDoc"].ToString());
						IFOpParamSet("ClienteDomicilio1", Row["Domicilio"].ToString());
						if (IFOpSend(IF_WAIT) == 0) cmd_error("AbrirRecibo", this);


						//Nro. de poliza
						IFOpBegin("TextoFiscal");
						IFOpParamSet("Texto", "Poliza nro. " + Row["NroPoliza"].ToString());
						//instancia respuesta
						if (IFOpSend(IF_WAIT) == 0) cmd_error("ItemVenta", this);


						//Ramo
						IFOpBegin("TextoFiscal");
						IFOpParamSet("Texto", "Ramo " + Row["Ramo"].ToString());
						//instancia respuesta
						if (IFOpSend(IF_WAIT) == 0) cmd_error("ItemVenta", this);


						//Endoso
						IFOpBegin("TextoFiscal");
						IFOpParamSet("Texto", "Endoso " + Row["Endoso"].ToString());
						//instancia respuesta
						if (IFOpSend(IF_WAIT) == 0) cmd_error("ItemVenta", this);


						//Detallamos el item a imprimir
						IFOpBegin("ItemVenta");
						IFOpParamSet("Descripcion", "Pago de seguro");
						//se le pasa a la impresora double
						IFOpParamFloatSet("Precio", (Convert.ToDouble(Row["MontoItem"].ToString())));
						IFOpParamFloatSet("IVA", 21.00);
						IFOpParamSet("CodigoInterno", "1001");
						//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
						ret = (IFOpSend(IF_WAIT) != 0);
						if (!ret)                  //si da error 
						{
							cmd_error("ItemVenta", this);
						}


						//Detallamos el pago
						Console.WriteLine("Pago");
						IFOpBegin("Pago");
						IFOpParamSet("Descripcion", "Cuota " + Row["NroCuota"].ToString() + " de " + Row["CantCuotas"].ToString());
						IFOpParamSet("TextoLibre", "Fecha Venc. " + Row["FechaVencimiento"].ToString());
						//se le pasa a la impresora double
						IFOpParamFloatSet("Monto", Convert.ToDouble(Row["MontoItem"].ToString()));
						//tipo de pago pesos				
						IFOpParamIntSet("CodigoTipo", 8);
						//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
						ret = (IFOpSend(IF_WAIT) != 0);
						if (!ret)                  //si da error
						{
							cmd_error("Pago", this);
						}


						// Comando de cierre del Cierre del comprobante
						//El primero es el que se dedica a finalizar el comprobante
						//comando 1
						IFOpBegin("Cerrar");
						//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
						ret = (IFOpSend(IF_WAIT) != 0);
						if (!ret)                  //si da error 
						{
							cmd_error("Cerrar", this);
						}
					}//fin if depende resposabilidad
					else MessageBox.Show("inicializar con la responsabilidad correspondiente ");
				}//fin foreach
			}
			catch (Exception e)
			{
				MessageBox.Show("Error: " + e.Message);
			}

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}

		}


		/// <summary>
		/// Reads the last number for document type 902, X receipts.
		/// It returns "0" on error. The port is not opened or closed here, so the caller must
		/// manage it.
		/// </summary>
		public String ObtenerNroUltimoRecibo(int comnum)
		{
			Boolean b_Retorno = true;

			//------>
			//realiza el comando Contadores
			//para recibos X, codigo tipo 902
			IFOpBegin("Contadores");
			IFOpParamIntSet("CodigoTipo", 902);
			Boolean ret_error = (IFOpSend(IF_WAIT) != 0);
			if (!ret_error)                  //si da error 
			{
				cmd_error("Contadores", this);
				b_Retorno = false;
			}

			//comprobador de error
			if (b_Retorno)
			{
				return IFOpRetIntGet("NumeroUltimoDocumento").ToString().Trim();
			}
			else
			{ return "0"; }
		}

		/// <summary>
		/// Prints a fixed test X receipt. DatosTercero with Tipo "0" loads the customer before
		/// AbrirReciboX, because AbrirReciboX takes no customer parameters.
		/// </summary>
		public void ImprimirReciboXPrueba(int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}



			//realiza el comando DatosTercero para cargar los datos del cliente que luego se usaran en el AbrirReciboX
			IFOpBegin("DatosTercero");
			IFOpParamSet("Tipo", "0");
			IFOpParamSet("Responsabilidad", "I");
			IFOpParamSet("RazonSocial1", "Razon social cliente");
			IFOpParamSet("TipoDocumento", "CUIT");
			IFOpParamSet("NumeroDocumento", "11111111113");
			IFOpParamSet("Domicilio1", "Domicilio cliente");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("DatosTercero", this);
			}


			//realiza el comando Recibo X.    
			IFOpBegin("AbrirReciboX");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("AbrirReciboX", this);
			}


			//detalle de los campos del cliente.  Estos comandos se comportan igual que el fiscal
			//Numero de poliza ramo y endoso. para imprimirlos, se utilizaran el comando textofiscal
			IFOpBegin("TextoFiscal");
			IFOpParamSet("Texto", "Poliza 12345678");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}

			IFOpBegin("TextoFiscal");
			IFOpParamSet("Texto", "Ramo 032");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}

			IFOpBegin("TextoFiscal");
			IFOpParamSet("Texto", "Endoso 123");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}

			IFOpBegin("TextoFiscal");
			IFOpParamSet("Texto", "Nro de operacion ??");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}


			//Detallamos el item a imprimir
			IFOpBegin("ItemVenta");
			IFOpParamSet("Descripcion", "Pago de seguro");
			//se le pasa a la impresora double
			IFOpParamFloatSet("Precio", 500);
			IFOpParamFloatSet("IVA", 21.00);
			IFOpParamSet("CodigoInterno", "1001");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}



			//Detallamos el pago
			Console.WriteLine("Pago");
			IFOpBegin("Pago");
			IFOpParamSet("Descripcion", "Cuota 8 de 12");
			IFOpParamSet("TextoLibre", "Fecha Venc. 10/10/2017");
			//se le pasa a la impresora double
			IFOpParamFloatSet("Monto", 500);
			//tipo de pago pesos				
			IFOpParamIntSet("CodigoTipo", 8);
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("Pago", this);
			}



			//comando 1
			IFOpBegin("Cerrar");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("Cerrar", this);
			}

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}

		}// fin ImprimirReciboXPrueba


		/// <summary>
		/// Prints a test credit note ticket. The associated document must be sent with
		/// ComprobanteAsociado before AbrirTiqueNotaCredito, because the opening command takes no
		/// reference to it.
		/// </summary>
		public void ImprimirTNC(int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}



			//Informo el comprobante asociado que utilizo la nota de credito
			IFOpBegin("ComprobanteAsociado");
			// Fixed test values for the associated document: type 83, point of sale 12345 and
			// number 12345678.
			IFOpParamIntSet("CodigoTipo", 83);     //tique factura
			IFOpParamIntSet("PV", 12345);
			IFOpParamIntSet("Numero", 12345678);
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)
			{
				cmd_error("ComprobanteAsociado", this);
			}


			//realiza el comando AbrirTiqueNotaCredito
			//lo unico que acepta es IVA 21,10.5 o exento     
			IFOpBegin("AbrirTiqueNotaCredito");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("AbrirTiqueNotaCredito", this);
			}

            //agregamos un detalle.
            IFOpBegin("TextoFiscal");
            IFOpParamSet("Texto", "Descripción extra del ítem");
            //instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
            ret = (IFOpSend(IF_WAIT) != 0);
            if (!ret)                  //si da error 
            {
                cmd_error("TextoFiscal", this);
            }

			//carga de items.... cargamos varios registros.. este bucle se puede repetir segun la cantidad de items a cargar
			IFOpBegin("ItemVenta");
			IFOpParamSet("Descripcion", "Item de prueba");
			IFOpParamFloatSet("Cantidad", 3);
			IFOpParamFloatSet("Precio", 1.2345);
			IFOpParamFloatSet("IVA", 21.00);
			IFOpParamSet("CodigoProducto", "6935750533048");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}


            //agregamos un detalle.
            IFOpBegin("TextoFiscal");
            IFOpParamSet("Texto", "Descripción extra del ítem");
            //instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
            ret = (IFOpSend(IF_WAIT) != 0);
            if (!ret)                  //si da error 
            {
                cmd_error("TextoFiscal", this);
            }


            //carga de items.... 
			IFOpBegin("ItemRetorno");
			IFOpParamSet("Descripcion", "Item de prueba");
			// Returns 2 of the 3 units sold above at the same price and product code.
			IFOpParamFloatSet("Cantidad", 2);
			IFOpParamFloatSet("Precio", 1.2345);
			IFOpParamFloatSet("IVA", 21.00);
			IFOpParamSet("CodigoProducto", "6935750533048");
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemRetorno", this);
			}


			IFOpBegin("Cerrar");
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("Cerrar", this);
			}


			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);

		}// fin ImprimirTNC


		/// <summary>
		/// Prints a test credit note for vResponsabilidad. It must be "I", "CF" or "E"; any other
		/// value only closes the port.
		/// </summary>
		public void ImprimirNC(string vResponsabilidad, int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}


			//comprobacion de variable de responsabilidad
			ret = (vResponsabilidad == "I") || (vResponsabilidad == "CF") || (vResponsabilidad == "E");
			if (ret)
			{

				//realiza el comando NotaCredito    
				//solo se envia desde vb la resposabilidad del cliente.. no hay necesidad de nada mas 
				IFOpBegin("AbrirNotaCredito");
				IFOpParamSet("ClienteResponsabilidad", vResponsabilidad);
				IFOpParamSet("ClienteRazonSocial1", "Razon social cliente");
				IFOpParamSet("ClienteTipoDocumento", "CUIT");
				IFOpParamSet("ClienteNumeroDocumento", "11111111113");
				IFOpParamSet("ClienteDomicilio1", "Domicilio cliente");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("AbrirNotaCredito", this);
				}


				//carga de items.... cargamos varios registros.. este bucle se puede repetir segun la cantidad de items a cargar
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba");
				IFOpParamFloatSet("Cantidad", 3);
				IFOpParamFloatSet("Precio", 1.5);
				IFOpParamFloatSet("IVA", 10.50);
				IFOpParamSet("CodigoInterno", "1001");
				//instancia respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemVenta", this);
				}


				//aqui solo indicamos que es una prueba  estos items tendran el efecto contrario a los items
				IFOpBegin("ItemSena");
				IFOpParamSet("Descripcion", "Item de seña");
				IFOpParamFloatSet("Cantidad", 3);
				IFOpParamFloatSet("Precio", 3.2);
				IFOpParamFloatSet("IVA", 0.00);
				IFOpParamSet("CodigoInterno", "2001");
				//instancia respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemSena", this);
				}


				IFOpBegin("ItemRetornoSena");
				IFOpParamSet("Descripcion", "Item de seña");
				// Both the quantity and the price are negative here, while ItemSena above uses
				// positive values.
				IFOpParamFloatSet("Cantidad", -2);
				IFOpParamFloatSet("Precio", -3.2);
				IFOpParamFloatSet("IVA", 0.00);
				IFOpParamSet("CodigoInterno", "2001");
				//instancia respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemRetornoSena", this);
				}


				//carga de descuento general
				IFOpBegin("DescuentoGeneral");
				IFOpParamSet("Descripcion", "Oferta del día");
				IFOpParamFloatSet("Monto", 2.40);
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("DescuentoGeneral", this);
				}


				//metodo de pago        
				IFOpBegin("Pago");
				IFOpParamFloatSet("Monto", 20.00);
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("Pago", this);
				}



				IFOpBegin("Cerrar");
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("Cerrar", this);
				}
			}//fin if depende resposabilidad
			else System.Windows.Forms.MessageBox.Show("inicializar con la responsabilidad correspondiente ");

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);

		}// fin ImprimirNC


		/// <summary>
		/// Prints a test debit note for vResponsabilidad, with the same "I", "CF" or "E" rule as
		/// the other fiscal documents.
		/// </summary>
		public void ImprimirND(string vResponsabilidad, int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}


			//comprobacion de variable de responsabilidad
			ret = (vResponsabilidad == "I") || (vResponsabilidad == "CF") || (vResponsabilidad == "E");
			if (ret)
			{
				//realiza el comando NotaDebito    
				//solo se envia desde vb la resposabilidad del cliente.. no hay necesidad de nada mas 
				IFOpBegin("AbrirNotaDebito");
				IFOpParamSet("ClienteResponsabilidad", vResponsabilidad);
				IFOpParamSet("ClienteRazonSocial1", "Razon social cliente");
				IFOpParamSet("ClienteTipoDocumento", "CUIT");
				IFOpParamSet("ClienteNumeroDocumento", "11111111113");
				IFOpParamSet("ClienteDomicilio1", "Domicilio cliente");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("AbrirNotaDebito", this);
				}


				//------>
				//realiza el comando ItemVenta
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba 1");
				//se le pasa a la impresora double 1.5 para que lo redondee a 1.5
				IFOpParamFloatSet("Precio", 1.5);
				IFOpParamFloatSet("IVA", 21.00);
				IFOpParamSet("CodigoInterno", "1001");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemVenta", this);
				}



				//------>
				//realiza el comando ItemVenta
				IFOpBegin("ItemVenta");
				IFOpParamSet("Descripcion", "Item de prueba 2");
				//se le pasa a la impresora double 0.5
				IFOpParamFloatSet("Precio", 0.5);
				IFOpParamFloatSet("IVA", 10.50);
				IFOpParamSet("CodigoInterno", "1002");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("ItemVenta", this);
				}



				//carga de recargo general
				IFOpBegin("RecargoGeneral");
				IFOpParamSet("Descripcion", "Recargo administrativo");
				IFOpParamFloatSet("Monto", 2.00);
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("RecargoGeneral", this);
				}


				//mostramos un comando de pago para el efecto contrario al descuentogeneral
				IFOpBegin("Pago");
				IFOpParamSet("Descripcion", "CTA 123458");
				IFOpParamFloatSet("Monto", 20.00);
				// Payment type 6, with free text for the due date. Other methods use type 8.
				IFOpParamIntSet("CodigoTipo", 6);
				IFOpParamSet("TextoLibre", "Vencimiento XX/XX/XXXX");
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("Pago", this);
				}


				IFOpBegin("Cerrar");
				//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
				ret = (IFOpSend(IF_WAIT) != 0);
				if (!ret)                  //si da error 
				{
					cmd_error("Cerrar", this);
				}
			}//fin if depende resposabilidad
			else System.Windows.Forms.MessageBox.Show("inicializar con la responsabilidad correspondiente ");

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}

		}// fin ImprimirND


		/// <summary>
		/// Prints a test delivery note. TipoRemito is sent as the opening command name, so it must
		/// be one of the driver's remito opening commands. Customer (Tipo 0), carrier (Tipo 2) and
		/// driver (Tipo 3) data are loaded first, because the opening command takes no third-party
		/// data.
		/// </summary>
		public void ImprimirRemito(string TipoRemito, int comnum)
		{

			/*
			 *  Solo se actualizara un switch en el programa principal de VB y se llamara a los distintos 
			 *  comandos de remito.
			 *  
			 *  El remito de egreso no acepta la carga de items. solo del cliente y del transportista.
			 	independiente de la responsabilidad de este, los items soporta IVA 21 705, 10,5 y exento.

				El retiro de entrega de valores no acepta carga de cliente..solo de chofer y de transportista sus items soportan lo
				mismo que el de egreso y la responsabilidad no influye en la carga de items, solo en la informacion del cliente

                Para el caso del remito x la responsabilidad tampoco influira en la carga de items y estos seguiran soportando lo mismo.
			*/

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}



			//comando para cargar los datos del cliente
			IFOpBegin("DatosTercero");
			IFOpParamSet("Tipo", "0");
			IFOpParamSet("Responsabilidad", "I");
			IFOpParamSet("RazonSocial1", "Razon social cliente");
			IFOpParamSet("TipoDocumento", "CUIT");
			IFOpParamSet("NumeroDocumento", "11111111113");
			IFOpParamSet("Domicilio1", "Domicilio cliente");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error
			{
				cmd_error("DatosTercero", this);
			}



			//comando para cargar los datos del transportista
			IFOpBegin("DatosTercero");
			IFOpParamSet("Tipo", "2");
			IFOpParamSet("Responsabilidad", "I");
			IFOpParamSet("RazonSocial1", "Razon social transportista");
			IFOpParamSet("TipoDocumento", "CUIT");
			IFOpParamSet("NumeroDocumento", "99999999995");
			IFOpParamSet("Domicilio1", "Domicilio transportista");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error
			{
				cmd_error("DatosTercero", this);
			}



			//comando para cargar los datos del chofer
			IFOpBegin("DatosTercero");
			IFOpParamSet("Tipo", "3");
			IFOpParamSet("Responsabilidad", "F");
			IFOpParamSet("RazonSocial1", "Nombre Chofer");
			//tipo y nro de documento del chofer, no es obligatoria su carga
			IFOpParamSet("TipoDocumento", "DNI");
			IFOpParamSet("NumeroDocumento", "11222333");
			//domicilio 1 y domicilio 2 son las patente del chofer.
			IFOpParamSet("Domicilio1", "Patente 1");
			IFOpParamSet("Domicilio2", "Patente 2");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error
			{
				cmd_error("DatosTercero", this);
			}


			//realiza el comando apertura de remito
			IFOpBegin(TipoRemito);
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error
			{
				// The error label is fixed as "AbrirRemitoR" whatever TipoRemito holds.
				cmd_error("AbrirRemitoR", this);
			}


			//carga de items solo se van a probar 2 items
			IFOpBegin("ItemVenta");
			IFOpParamSet("Descripcion", "Item de prueba 1");
			IFOpParamFloatSet("Cantidad", 2);
			IFOpParamSet("CodigoInterno", "1001");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error
			{
				cmd_error("ItemVenta", this);
			}

			IFOpBegin("ItemVenta");
			IFOpParamSet("Descripcion", "Item de prueba 2");
			IFOpParamFloatSet("Cantidad", 3);
			IFOpParamSet("CodigoInterno", "1002");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error
			{
				cmd_error("ItemVenta", this);
			}


			//imprimir el cierre del remito
			IFOpBegin("Cerrar");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)
			{
				cmd_error("Cerrar", this);
			}

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}

		}// fin ImprimirRemito


		/// <summary>
		/// Prints a test X receipt: customer data, four text lines, one item without IVA, a payment
		/// of 50, then Cerrar.
		/// </summary>
		public void ImprimirReciboX(int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}



			//realiza el comando DatosTercero para cargar los datos del cliente que luego se usaran en el AbrirReciboX
			IFOpBegin("DatosTercero");
			IFOpParamSet("Tipo", "0");
			IFOpParamSet("Responsabilidad", "I");
			IFOpParamSet("RazonSocial1", "Razon social cliente");
			IFOpParamSet("TipoDocumento", "CUIT");
			IFOpParamSet("NumeroDocumento", "11111111113");
			IFOpParamSet("Domicilio1", "Domicilio cliente");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("DatosTercero", this);
			}



			//realiza el comando Recibo X.    
			//no se envian datos para el cliente.
			IFOpBegin("AbrirReciboX");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("AbrirReciboX", this);
			}


			//<------------------>
			//comando textofiscal con su cadena correspondiente
			IFOpBegin("TextoFiscal");
			IFOpParamSet("Texto", "Descripción línea 1");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoFiscal", this);
			}



			//comando textofiscal con su cadena correspondiente
			IFOpBegin("TextoFiscal");
			IFOpParamSet("Texto", "Descripción línea 2");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoFiscal", this);
			}



			//comando textofiscal con su cadena correspondiente
			IFOpBegin("TextoFiscal");
			IFOpParamSet("Texto", "Descripción línea 3");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoFiscal", this);
			}



			//comando textofiscal con su cadena correspondiente
			IFOpBegin("TextoFiscal");
			IFOpParamSet("Texto", "Descripción línea 4");
			//instancia respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoFiscal", this);
			}
			//<----------------->    



			//Detallamos el item a imprimir
			//Ahora enviamos un item con los datos correspondientes
			IFOpBegin("ItemVenta");
			IFOpParamSet("Descripcion", "Descripción línea 5");
			//se le pasa a la impresora double
			IFOpParamFloatSet("Precio", 12.34);
			IFOpParamSet("CodigoInterno", "1001");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}



			//para este formulario se remiten los datos del pago correspondiente.
			IFOpBegin("Pago");
			//se le pasa a la impresora el monto con decimales
			IFOpParamFloatSet("Monto", 50);
			//tipo de pago pesos
			IFOpParamIntSet("CodigoTipo", 8);
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("Pago", this);
			}



			//------>
			//realiza el comando Cerrar
			IFOpBegin("Cerrar");
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("Cerrar", this);
			}

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}

		}// fin ImprimirReciboX


		/// <summary>
		/// Prints a test quote (presupuesto) with the customer loaded through DatosTercero before
		/// AbrirPresupuesto.
		/// </summary>
		public void ImprimirPresupuesto(int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}


            //realiza el comando DatosTercero para cargar los datos del cliente que luego se usaran en el
            //comando comprobante.
            IFOpBegin("DatosTercero");
			IFOpParamSet("Tipo", "0");
			IFOpParamSet("Responsabilidad", "I");
			IFOpParamSet("RazonSocial1", "Razon social cliente");
			IFOpParamSet("TipoDocumento", "CUIT");
			IFOpParamSet("NumeroDocumento", "11111111113");
			IFOpParamSet("Domicilio1", "Domicilio cliente");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("DatosTercero", this);
			}

			//realiza el comando AbrirPresupuesto.    
			//no se envian datos para el cliente.
			IFOpBegin("AbrirPresupuesto");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("AbrirPresupuesto", this);
			}

			//carga de items
			IFOpBegin("ItemVenta");
			IFOpParamSet("Descripcion", "Item de prueba 1");
			IFOpParamFloatSet("Precio", 12.34);
			IFOpParamFloatSet("IVA", 21.00);
			IFOpParamSet("CodigoInterno", "1001");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}

            //carga de items
            IFOpBegin("ItemVenta");
			IFOpParamSet("Descripcion", "Item de prueba 2");
			IFOpParamFloatSet("Precio", 5);
			IFOpParamFloatSet("IVA", 10.50);
			IFOpParamSet("CodigoInterno", "1002");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("ItemVenta", this);
			}


			//carga de descuento general
			IFOpBegin("DescuentoGeneral");
			IFOpParamSet("Descripcion", "Oferta del día");
			IFOpParamFloatSet("Monto", 2.34);
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("DescuentoGeneral", this);
			}


			//imprimir el cierre del presupuesto
			IFOpBegin("Cerrar");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)
			{
				cmd_error("Cerrar", this);
			}

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}

		}// fin ImprimirPresupuesto


		/// <summary>
		/// Prints a non-fiscal generic document that shows text styles and barcodes. The backslash
		/// sequences inside Texto are driver format codes, written with escaped backslashes in C#.
		/// </summary>
		public void ImprimirDocumentoGenerico(int comnum)
		{
			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}


			//realiza el comando AbrirDocGenerico
			IFOpBegin("AbrirDocGenerico");
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("AbrirDocGenerico", this);
			}



			//realiza el comando IFOpParamSet y luego el TextoNoFiscal.
			IFOpBegin("TextoNoFiscal");
			IFOpParamSet("Texto", "Línea de texto no fiscal");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}


			IFOpBegin("TextoNoFiscal");
			//insertamos el texto resaltado
			IFOpParamSet("Texto", "abc \\R\\Resaltado\\f\\ def");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}


			IFOpBegin("TextoNoFiscal");
			//insertamos el texto de doble alto
			IFOpParamSet("Texto", "abc \\A\\Doble alto\\f\\ def");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}



			IFOpBegin("TextoNoFiscal");
			//insertamos el texto de doble ancho
			IFOpParamSet("Texto", "abc \\N\\Doble ancho\\f\\ def");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}


			IFOpBegin("TextoNoFiscal");
			//insertamos el texto de subrayado
			IFOpParamSet("Texto", "abc \\S\\Subrayado\\f\\ def");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}


			IFOpBegin("TextoNoFiscal");
			//insertamos una combinacion de texto con efectos de doble alto y doble ancho
			IFOpParamSet("Texto", "abc \\AN\\Doble A&A\\f\\ def");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}



			//esta parte incorpora la escritura de codigos de barra de los diferentes tipos    
			IFOpBegin("TextoNoFiscal");
			//ponemos un string + un codigo de barra en este caso 39 con un string de ejemplo
			IFOpParamSet("Texto", "CODE 39 \\xE1\\A1+-.$/%\\xE0\\");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}


			IFOpBegin("TextoNoFiscal");
			//ponemos un string + un codigo de barra en este caso interleaved con un string de ejemplo
			IFOpParamSet("Texto", "Interleaved \\xE3\\1122334455\\xE0\\");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}

			IFOpBegin("TextoNoFiscal");
			//ponemos un string + un codigo de barra en este caso UPC con un string de ejemplo
			IFOpParamSet("Texto", "UPC A \\xE5\\123456789012\\xE0\\");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}



			IFOpBegin("TextoNoFiscal");
			//ponemos un string + un codigo de barra en este caso ean13 con un string de ejemplo
			IFOpParamSet("Texto", "EAN 13 \\xE7\\123456789012\\xE0\\");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}



			IFOpBegin("TextoNoFiscal");
			//ponemos un string + un codigo de barra en este caso ean8 con un string de ejemplo
			IFOpParamSet("Texto", "EAN 8 \\xEA\\12345678\\xE0\\");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}


			IFOpBegin("TextoNoFiscal");
			//ponemos un string + un codigo de barra en este caso CODABAR con un string de ejemplo
			IFOpParamSet("Texto", "CODABAR \\xEC\\D164-$:/.+B-\\xE0\\");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)                  //si da error 
			{
				cmd_error("TextoNoFiscal", this);
			}



			//imprime el cierre del documento
			IFOpBegin("Cerrar");
			//instancia la respuesta. IF_WAIT indica que espera hasta obtener una respuesta
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret)
			{
				cmd_error("Cerrar", this);
			}


			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}


		}// fin ImprimirDocumentoGenerico


		/// <summary>
		/// Feeds paper in a port session of its own.
		/// </summary>
		public void AvanzarPapel(int comnum)
		{
			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret) MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");

			IFOpBegin("AvanzarPapel");
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret) cmd_error("AvanzarPapel", this);

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret) MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
		}


		/// <summary>
		/// Opens the cash drawer in a port session of its own.
		/// </summary>
		public void AbrirCajon(int comnum)
		{
			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret) MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");

			IFOpBegin("AbrirCajon");
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret) cmd_error("AbrirCajon", this);

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret) MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
		}


		/// <summary>
		/// Cuts the paper in a port session of its own.
		/// </summary>
		public void CortarPapel(int comnum)
		{
			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret) MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");

			IFOpBegin("CortarPapel");
			ret = (IFOpSend(IF_WAIT) != 0);
			if (!ret) cmd_error("CortarPapel", this);

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret) MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
		}

		/// <summary>
		/// Reprints document number num. Tipo 0, 1 and 2 select CodigoTipo 83, 81 and 82. Any other
		/// Tipo sends no CodigoTipo, so the driver's default or the printer's response decides the
		/// result.
		/// </summary>
		public void Reimprimir(int Tipo, int num, int comnum)
		{

			Boolean ret;

			//Comprobacion de puerto abierto correctamente	
			ret = (SerialPortOpen(comnum) != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo abrir el puerto serial COM" + comnum, "REVISAR COMUNICACION");
			}


			//realiza el comando IFOpParamSet y luego el Reimprimir.
			IFOpBegin("Reimprimir");
			switch (Tipo)
			{
				case 0: // Ticket a Factura / Nota de Crédito
					IFOpParamIntSet("CodigoTipo", 83);
					break;
				case 1: // Ticket / Nota Fiscal
					IFOpParamIntSet("CodigoTipo", 81);
					break;
				case 2: // Recibo X
					IFOpParamIntSet("CodigoTipo", 82);
					break;
			}

			IFOpParamIntSet("Numero", num);
			//IF_WAIT indica que espera hasta obtener una respuesta
			if (IFOpSend(IF_WAIT) == 0) cmd_error("Reimprimir", this);

			//cerramos el puerto serial.
			ret = (SerialPortClose() != 0);
			if (!ret)
			{
				MessageBox.Show("Error: no se pudo cerrar el puerto serial COM" + comnum);
			}
		}//fin reimprimir

	}//fin de clase Ellix40F
}//Fin de namespace

/*
 * Builds the wizard page for the diffusion kernel method, offering a fixed Gaussian kernel, a
 * bandwidth that must be above zero and an iteration count from 10 to 10000. Edits to bandwidth or
 * iterations reach Parameter_Changed through weak handlers and go out as XML through
 * send_new_param. OnParamsRefresh pulls both values back from the engine's XML and sets _loading
 * meanwhile, so those updates are not sent back.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace ArcGIS.Desktop.GAWizard
{
	internal sealed class DiffusionPage : WPageBaseInW
	{
		static DiffusionPage()
		{
			// The section separator is shared by every instance of the page because it is static.
			_genaral = new separator("METHOD_MA") { Key = "-//-", _name = general_section_label };
			wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/Diffusion.xaml");
		}

		public const string sID = "method:DiffusionKernel";
		static separator _genaral;
		paramRes _kernel = new paramRes("MA_KERNEL_TYPE") { Key = "-", Value = ga_res.items["K_GAUS"].name, IsEnabled = false };
		/// <summary>
		/// _min_include false makes zero itself invalid, so the bandwidth must be strictly
		/// positive.
		/// </summary>
		paramResNumeric<double> _bandwidth = new paramResNumeric<double>("MA_BANDWIDTH") { Key = "Bandwidth", Value = "1", _min = 0.0, _min_include = false };
		paramIterations _iterations = new paramIterations() { Value = "100" };

		sealed class paramIterations : paramResNumeric<int>
		{
			public paramIterations() : base("MA_ITERATIONS") { Key = "Iterations"; }
			/// <summary>
			/// A non-empty string that does not parse throws, as does any value outside 10..10000.
			/// A null result for an empty string passes, because lifted comparisons with null are
			/// false.
			/// </summary>
			public override string Validate(string str)
			{
				var v = Number.TryFromString<int>(str, false);
				if (v == null && !string.IsNullOrEmpty(str)) throw new OverflowException();
				if (v < 10 || v > 10000) throw new OverflowException();
				return str;
			}
		}

		public DiffusionPage() : base("InW")
		{
			System.Windows.WeakEventManager<paramRes, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(_bandwidth, "PropertyChanged", new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(Parameter_Changed));
			System.Windows.WeakEventManager<paramRes, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(_iterations, "PropertyChanged", new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(Parameter_Changed));
			_params = new List<object> { _genaral, _kernel, _bandwidth, _iterations };
		}

		void Parameter_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Skips changes raised while OnParamsRefresh writes values, so they are not echoed to
			// the engine.
			if (_loading) return;

			paramBase param = sender as paramBase;
			switch (e.PropertyName)
			{
				case "Value":
				case "DisplayValue":
					send_new_param(param.ToXML());
					break;
			}
		}

		protected override void OnParamsRefresh(XElement root)
		{
			_loading = true;

			// Single throws unless exactly one value element carries the matching name.
			_bandwidth.setFromXML(root.Elements("value").Single(it => it.Attribute("name").Value == _bandwidth.Key).Value);
			_iterations.setFromXML(root.Elements("value").Single(it => it.Attribute("name").Value == _iterations.Key).Value);

			_loading = false;
		}

		public override string ID { get { return sID; } }
		public override string Title { get { return ga_res.items["METHOD_MA"].name; } }
	}
}

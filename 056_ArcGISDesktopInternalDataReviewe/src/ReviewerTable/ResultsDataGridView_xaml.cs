/*
 * Code-behind for ResultsDataGridView plus three one-way converters that turn a result phase value
 * into an icon, a localized label, or a flag telling whether the phase is null or DBNull. The two
 * phase converters accept only boxed Int32 values and map them onto reviewerResultPhase with
 * Enum.IsDefined; undefined numbers are treated as reviewerRPUnknown. ConvertBack throws
 * NotSupportedException in all three.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	/// <summary>
	/// Interaction logic for ResultsDataGridView.xaml
	/// </summary>
	internal partial class ResultsDataGridView : UserControl
	{
		public ResultsDataGridView()
		{
			InitializeComponent();
		}
	}

	#region converters

	public class ResultPhaseImageConverter : IValueConverter
	{
		/// <summary>
		/// Filled once per converter instance in the constructor, so each icon lookup during
		/// binding is a dictionary read.
		/// </summary>
		Dictionary<string, ImageSource> _dictImages;
		const string CONST_REVIEW = "Review";
		const string CONST_CORRECTION = "Correction";
		const string CONST_VERIFICATION = "Verification";

		public ResultPhaseImageConverter()
			: base()
		{
			_dictImages = new Dictionary<string, ImageSource>();
			Initialize();
		}

		private void Initialize()
		{
			// Any exception while reading the resources is swallowed, and keys after the failing
			// step are not added.
			try
			{
				ImageSource imgReview = System.Windows.Application.Current.Resources["GenericError16"] as ImageSource;
				_dictImages.Add(CONST_REVIEW, imgReview);

				ImageSource imgCorrection = System.Windows.Application.Current.Resources["DataReviewerLifecycleCorrected16"] as ImageSource;
				_dictImages.Add(CONST_CORRECTION, imgCorrection);

				ImageSource imgVerification = System.Windows.Application.Current.Resources["DataReviewerLifecycleVerified16"] as ImageSource;
				_dictImages.Add(CONST_VERIFICATION, imgVerification);
			}
			catch (Exception)
			{
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// DBNull and any type other than Int32, such as Int16 or a boxed enum value, give no
			// image.
			if (value == null || value is DBNull || !(value is Int32))
				return null;

			ServiceContracts.reviewerResultPhase reviewerResultPhase = ServiceContracts.reviewerResultPhase.reviewerRPUnknown;
			// Enum.IsDefined checks the boxed Int32 against the enum's defined values; any other
			// number stays reviewerRPUnknown and reaches the default branch.
			if (Enum.IsDefined(typeof(ServiceContracts.reviewerResultPhase), value))
				reviewerResultPhase = (ServiceContracts.reviewerResultPhase)value;

			switch (reviewerResultPhase)
			{
				case ServiceContracts.reviewerResultPhase.reviewerRPReview:
					return _dictImages[CONST_REVIEW];
				case ServiceContracts.reviewerResultPhase.reviewerRPCorrection:
					return _dictImages[CONST_CORRECTION];
				case ServiceContracts.reviewerResultPhase.reviewerRPVerification:
					return _dictImages[CONST_VERIFICATION];
				default:
					// Phases with no icon produce no image.
					return null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	public class ResultPhaseDescriptionConverter : IValueConverter
	{
		public ResultPhaseDescriptionConverter()
			: base()
		{ }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// DBNull and non-Int32 values pass through unchanged, so the bound target receives the
			// raw value.
			if (value == null || !(value is Int32))
				return value;

			ServiceContracts.reviewerResultPhase reviewerResultPhase = ServiceContracts.reviewerResultPhase.reviewerRPUnknown;
			if (Enum.IsDefined(typeof(ServiceContracts.reviewerResultPhase), value))
				reviewerResultPhase = (ServiceContracts.reviewerResultPhase)value;

			switch (reviewerResultPhase)
			{
				case ServiceContracts.reviewerResultPhase.reviewerRPReview:
					return DataReviewerRes.ResultPhaseReview;
				case ServiceContracts.reviewerResultPhase.reviewerRPCorrection:
					return DataReviewerRes.ResultPhaseCorrection;
				case ServiceContracts.reviewerResultPhase.reviewerRPVerification:
					return DataReviewerRes.ResultPhaseVerification;
				default:
					// Unknown and undefined phases return the original number rather than a label.
					return value;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	public class PhaseIsNullConverter : IValueConverter
	{
		public PhaseIsNullConverter()
			: base()
		{ }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only null and DBNull count as missing; any other value, zero included, gives false.
			if (value == null || value is DBNull)
				return true;
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	#endregion

}

using ArcGIS.Core.Geometry.Exceptions;
using System;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// This class translates an exception to a GeometryException hierarchy if possible
    /// </summary>
	internal class GeometryExceptionTranslator
	{
        /// <summary>
        /// Translates an exception to a GeometryException hierarchy if possible
        /// </summary>
        /// <param name="e">exception to translate</param>
        /// <returns>returns either the translated exception, s.t. it is a GeometryException or the exception itself</returns>
        internal static Exception TranslateException(Exception e)
        {
            // The first enum that defines the code wins, so the order of these checks decides the
            // exception type when a code is listed in more than one enum.
            return ExceptionTranslator.Translate(e, hr =>
                {
                    if (Enum.IsDefined(typeof(GeometryException.Code), hr))
                    {
                        return new GeometryException(hr, e);
                    }

                    if (Enum.IsDefined(typeof(GeometryObjectException.Code), hr))
                    {
                        return new GeometryObjectException(hr, e);
                    }

                    if (Enum.IsDefined(typeof(InvalidParameterException.Code), hr))
                    {
                        return new InvalidParameterException(hr, e);
                    }

                    if (Enum.IsDefined(typeof(OperationException.Code), hr))
                    {
                        return new OperationException(hr, e);
                    }

                    if (Enum.IsDefined(typeof(ProjectionEngineException.Code), hr))
                    {
                        return new ProjectionEngineException(hr, e);
                    }

                    if (Enum.IsDefined(typeof(JsonException.Code), hr))
                    {
                        return new JsonException(hr, e);
                    }

                    if (Enum.IsDefined(typeof(GenericCOMException.Code), hr))
                    {
                        // Generic codes are checked last and built through a factory rather than
                        // the constructor.
                        return GenericCOMException.CreateException(hr, e);
                    }

                    // A code that no enum defines is passed back as the original exception, so
                    // callers may still receive a COMException.
                    return e;
                });
        }
	}
}

using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using System.Windows.Threading;
using Newtonsoft.Json;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    // Modes supported by a card
    internal enum CardMode { Normal = 0, Message, Question, UpdateProperties, ExecuteGPService, ProGP, ShowPrompt, AddAttachment, OpenApp, ProMapping, DefineLocation, Survey123 }
}

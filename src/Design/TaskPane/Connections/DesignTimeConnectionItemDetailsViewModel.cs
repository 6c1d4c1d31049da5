/*
 * Supplies fixed sample data for the connection details view at design time. The constructor fills
 * Properties with label and value pairs and FireflyFilters with three keys, each mapped to a list
 * of quoted member expressions. Both Initialize overloads do nothing, so the data never comes from
 * the connection or application passed in.
 */
using System;
using System.Collections.Generic;
using FPMXLClient.Actions.Data.Models;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Firefly.Logon;
using FPMXLClient.Interfaces.TaskPane.Connections;
using FPMXLClient.OlapUtilities;
using System.Collections.ObjectModel;
using FPMXLClient.Actions.Services;

namespace FPMXLClient.Design.TaskPane.Connections
{
	/// <summary>
	/// Class DesignTimeConnectionItemDetailsViewModel.
	/// </summary>
	public class DesignTimeConnectionItemDetailsViewModel : IConnectionItemDetailsViewModel
	{

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <value>The properties.</value>
		public ObservableCollection<KeyValuePair<string, string>> Properties { get; private set; }

		/// <summary>
		/// Gets the fireflyfilters
		/// </summary>
		/// <value>The firefly filters</value>
		public ObservableCollection<KeyValuePair<string, List<string>>> FireflyFilters { get; private set; }


        public DesignTimeConnectionItemDetailsViewModel()
		{
			// Three entries are stamped with the time of day at construction via ToLongTimeString,
			// so they show no date and do not change afterwards.
			Properties = new ObservableCollection<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>("Data Source Name", "ZA Firefly"),
				new KeyValuePair<string, string>("Key Date", DateTime.Now.ToLongTimeString()),
				new KeyValuePair<string, string>("Last Data Update", DateTime.Now.ToLongTimeString()),
				new KeyValuePair<string, string>("Query Technical Name", "Za_FIREFLY"),
				new KeyValuePair<string, string>("Info Provider Technical Name", "0BWVC_C03"),
				new KeyValuePair<string, string>("Created By", "DESIGNUSER"),
				new KeyValuePair<string, string>("Last Changed By", "DESIGNUSER"),
				new KeyValuePair<string, string>("Last Changed At", DateTime.Now.ToLongTimeString()),
				new KeyValuePair<string, string>("System", "KIW"),
				new KeyValuePair<string, string>("Logged On User", "John Doe")
			};

            // Each key maps to its own list, and the strings are kept as written, quotes included,
            // for display.
            FireflyFilters = new ObservableCollection<KeyValuePair<string, List<string>>>
			{
				new KeyValuePair<string, List<string>>("OVC_REG", new List<string>{ "'BAY-BAY'", "'AMERICA'", "'ASIA'"}),
				new KeyValuePair<string, List<string>>("0CURRENCY", new List<string>{"'AFA'","'AFN'","'ALL'","'ANG'","'AOA'","'0CURRENCY.KEY BETWEEN 'AFN' & 'ANG'"}),
				new KeyValuePair<string, List<string>>("0VC_TYPE", new List<string>{"'0HIER_NODE!GERMANY'"})
			};
		}


		public void Initialize(FPMXLClient.Connection.IConnection connection, IOlapApplication application)
		{
			// Forwards with isConnection set to false.
			this.Initialize(connection, application, false);
		}

		/// <summary>
		/// The body is empty, so calling it leaves Properties and FireflyFilters exactly as the
		/// constructor set them.
		/// </summary>
		public void Initialize(FPMXLClient.Connection.IConnection connection, IOlapApplication application, bool isConnection)
        {

		}

		
	}
}

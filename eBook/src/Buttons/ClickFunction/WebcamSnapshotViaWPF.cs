/*
 * Asks the host through a script bridge to take a webcam snapshot. It registers for the
 * "WebcamSnapshotResult" notification, decodes the returned image and inserts it into the page.
 */
using System.Collections.Generic;
using System.Json;
using System.Windows.Controls;
using SocketLibrary;
using eBook.Utility;
using eBook.Resources;
using eBook.Model;
using System;

namespace eBook.Buttons.ClickFunction {
	public class WebcamSnapshotViaWPF : ButtonClick {
		public WebcamSnapshotViaWPF() {
			// Registers when the object is built, so the result handler is ready before any click
			// sends the command.
			NotificationCenter.defaultCenter.registObserver(this, this.WebcamSnapshotResult, "WebcamSnapshotResult");
		}

		~WebcamSnapshotViaWPF() {
			NotificationCenter.defaultCenter.removeAllObserver(this);
		}
		
		public void click() {
			MyScriptableManagedType.CommandToWPF("WebcamSnapshot", null);
		}

		private void WebcamSnapshotResult(object o, Dictionary<string, object> dictionary) {
			// A missing "ObjectBase64String" key throws from the dictionary indexer, and a null or
			// malformed string throws in Convert.FromBase64String.
			string encoded = dictionary["ObjectBase64String"] as string;
			Image image = Base64.ByteArrayToImage(Convert.FromBase64String(encoded));
			PlayFunction.InsertPicture(image);
		}
	}
}

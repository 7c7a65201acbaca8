using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;
using System.ServiceModel.Channels;

namespace eBook.ServiceMeetingUploadNote {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceMeetingUploadNote.NoteUploadServiceSoap")]
    public interface NoteUploadServiceSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.IAsyncResult BeginHelloWorld(eBook.ServiceMeetingUploadNote.HelloWorldRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingUploadNote.HelloWorldResponse EndHelloWorld(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SaveNoteForWindows8ByString", ReplyAction="*")]
        System.IAsyncResult BeginSaveNoteForWindows8ByString(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringResponse EndSaveNoteForWindows8ByString(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SaveNoteForSilverlightByString", ReplyAction="*")]
        System.IAsyncResult BeginSaveNoteForSilverlightByString(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringResponse EndSaveNoteForSilverlightByString(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SaveNoteForWindows8", ReplyAction="*")]
        System.IAsyncResult BeginSaveNoteForWindows8(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Request request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Response EndSaveNoteForWindows8(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SaveNoteForSilverlight", ReplyAction="*")]
        System.IAsyncResult BeginSaveNoteForSilverlight(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightResponse EndSaveNoteForSilverlight(System.IAsyncResult result);
    }
}

<%@ WebService Language="C#" CodeBehind="Service1.asmx.cs" Class="FenreZa.MesWebService" %>
